/*
 * Plays the menu or the play music, kept across scenes.
 */
using UnityEngine;

/// <summary>
/// Keeps one music source alive across scene loads and switches it between the menu and play clips;
/// Awake destroys any later copy, so the first player keeps the music going.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController Music;
    public AudioSource audiosource;
    public AudioClip menu;
    public AudioClip play;

    void Awake()
    {
        if (Music != null)
        {
            Destroy(gameObject);
            return;
        }
        Music = this;
        DontDestroyOnLoad(gameObject);
    }

    public void BG_menu()
    {
        audiosource.clip = menu;
        // Play starts the newly assigned clip from its beginning, even if that clip was already
        // playing.
        audiosource.Play();
    }

    public void BG_play()
    {
        audiosource.clip = play;
        audiosource.Play();
    }
}
