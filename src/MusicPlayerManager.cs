/*
 * The music player a scene may hold: it plays on its own AudioSource and is on while that source
 * plays. GetInstance is null in a scene without one.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayerManager : MonoBehaviour
{
    private static MusicPlayerManager instance;

    private AudioSource audioSource;

    public static MusicPlayerManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public bool GetIsMusicPlayerOn()
    {
        return audioSource != null && audioSource.isPlaying;
    }

    /// <summary>
    /// Fades the player's music out over half a second and stops it.
    /// </summary>
    public IEnumerator ForceOffMusicPlayer()
    {
        float startVolume = audioSource.volume;

        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {
            audioSource.volume = startVolume * (1f - t / 0.5f);
            yield return null;
        }

        audioSource.Stop();
        audioSource.volume = startVolume;
    }

    /// <summary>
    /// Stops the game's background music.
    /// </summary>
    public void StopPlayBGM()
    {
        AudioManager.GetInstance().StopAudio(ChannelType.BACKGROUND);
    }
}
