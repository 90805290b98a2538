/*
 * Keeps one persistent music source and one effects source across scene loads, playing clips
 * picked by index from serialized arrays. Music clips loop and replace each other, while effect
 * clips play as one-shots.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;
    public AudioSource bgAudioSource;
    public AudioSource sfxAudioSource;

    [SerializeField] private AudioClip[] musicClips, soundEffects; 

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public void UpdateBGVolume(float volume)
    {       
        bgAudioSource.volume = volume;
    }

    public void UpdateSFXVolume(float volume)
    {
        sfxAudioSource.volume = volume;
        // Playing the first effect clip lets the new effects level be heard while the value
        // changes.
        sfxAudioSource.PlayOneShot(soundEffects[0]);
    }

    public void SwitchBGM(int id)
    {
        bgAudioSource.Stop();

        bgAudioSource.clip = musicClips[id];
        bgAudioSource.loop = true;
        bgAudioSource.Play();
    }

    public void PlaySFX(int id)
    {
        sfxAudioSource.Stop();

        sfxAudioSource.loop = false;
        sfxAudioSource.PlayOneShot(soundEffects[id]);
    }
}
