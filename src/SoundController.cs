/*
 * Plays the sound effects, kept across scenes. Play(int) takes a Valuables.SoundEffect or a
 * SoundEffectType; the others play their own clip.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects on one AudioSource that survives scene loads; Awake destroys any
/// later copy. Numbered effects are looked up in the Effects array, and each named method plays its
/// own clip. All of them share the one source, so muting it silences them all.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Sound;
    public AudioSource audiosource;
    public AudioClip[] Effects;
    public AudioClip click;
    public AudioClip crash;
    public AudioClip fusion;
    public AudioClip boom;
    public AudioClip hammer;
    public AudioClip suggestion;
    public AudioClip bonusTime;

    void Awake()
    {
        if (Sound != null)
        {
            Destroy(gameObject);
            return;
        }
        Sound = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The index comes straight from either enum: SoundEffect covers 0 to 4, and SoundEffectType
    /// continues at 5 (Usinge) to 7 (WinStar), so Effects needs at least eight clips or this
    /// throws.
    /// </summary>
    public void Play(int effect)
    {
        // PlayOneShot layers the clip over whatever is already sounding instead of replacing it.
        audiosource.PlayOneShot(Effects[effect]);
    }

    public void ClickOnJewel()
    {
        audiosource.PlayOneShot(click);
    }

    public void JewelCrash()
    {
        audiosource.PlayOneShot(crash);
    }

    public void Fusion()
    {
        audiosource.PlayOneShot(fusion);
    }

    public void Boom()
    {
        audiosource.PlayOneShot(boom);
    }

    public void Hammer()
    {
        audiosource.PlayOneShot(hammer);
    }

    public void Suggestion()
    {
        audiosource.PlayOneShot(suggestion);
    }

    public void BonusTimeStart()
    {
        audiosource.PlayOneShot(bonusTime);
    }

    public void SoundON()
    {
        // Mute applies to the whole source, so it also cuts off one-shots that are still playing.
        audiosource.mute = false;
    }

    public void SoundMute()
    {
        audiosource.mute = true;
    }
}
