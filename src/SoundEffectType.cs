/*
 * Sound effects numbered after Valuables.SoundEffect's, so SoundController.Play(int) indexes one
 * clip array for both.
 */
public enum SoundEffectType
{
    Usinge = (int)Valuables.SoundEffect.ROCKET + 1,
    RocketFire,
    WinStar
}
