/*
 * Keeps one persistent audio object that holds a named list of sounds, gives each sound its own
 * AudioSource at startup, and then finds sounds by name to play, pause, fade or stop them. Two
 * PlayerPrefs floats set the volumes, one for effects and one for music. Each is created at 0.5
 * when absent, and both are applied to fixed sound names once the sources exist. Fades are
 * coroutines on this object that change a source's volume in steps every 0.05 seconds. Other
 * scripts reach it through the GameObject named "AudioManager" or through the static instance
 * field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Serializable, so the sounds array can be edited in the Inspector. The Range attributes limit
/// only what the Inspector accepts.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    /// <summary>
    /// AudioManager.Awake fills this in, so it is null on a Sound until that has run.
    /// </summary>
    [HideInInspector]
    public AudioSource source;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;

    public bool loop;
}

public class AudioManager : MonoBehaviour
{

    public Sound[] sounds;

    /// <summary>
    /// Set by the first AudioManager to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static AudioManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else
        {
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so this return keeps the duplicate
            // from adding sources or rewriting preferences in the meantime.
            return;
        }
       
        DontDestroyOnLoad(gameObject);

        // Create a sound preference setting if setting does not exist
        if (!PlayerPrefs.HasKey("SoundVolume"))
        {
            PlayerPrefs.SetFloat("SoundVolume", 0.5f);
        }

        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        }

        foreach (Sound s in sounds)
        {
            // Each sound gets its own AudioSource on this object, so several sounds can play at
            // once and each can be paused on its own.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            // For any name listed in UpdateSoundPreferences or UpdateMusicPreferences, the
            // preference calls below overwrite these Inspector volumes.
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;

            s.source.loop = s.loop;
        }

        // These calls must come after the loop, because UseVolumePreferences writes to s.source.
        UpdateSoundPreferences();
        UpdateMusicPreferences();
    }
    
    // ========= Functions to play sounds ===========

    public void PlaySound(string name, bool shouldFadeIn)
    {
        // Array.Find returns the first sound with a matching name, or null, so an unknown name
        // does nothing.
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            return;
        }

        if (shouldFadeIn)
        {
            // The fade starts from silence and climbs to the music preference rather than to the
            // sound's own volume. Example: with MusicVolume at 0.5, it takes 50 steps of 0.01
            // every 0.05 s, about 2.5 s.
            s.source.volume = 0;

            FadeInSound(s, PlayerPrefs.GetFloat("MusicVolume"));
        }

        s.source.Play();
    }

    public void ToggleSound(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            return;
        }

        if (s.source.isPlaying)
        {
            s.source.Pause();
        } else
        {
            s.source.UnPause();
        }
    }

    /// <summary>
    /// Overload for callers that already hold the Sound; FadingSound uses it to pause after fading.
    /// </summary>
    public void ToggleSound(Sound s)
    {

        if (s.source.isPlaying)
        {
            s.source.Pause();
        }
        else
        {
            s.source.UnPause();
        }
    }

    public void FadeOutSound(string name, bool shouldStopAfterFade)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            return;
        }

        StartCoroutine(FadingSound(s, shouldStopAfterFade));
    }

    IEnumerator FadingSound(Sound s, bool shouldStopAfterFade)
    {
        // The starting volume is kept so that a sound faded to a pause comes back at its earlier
        // level when unpaused.
        float volume = s.source.volume;
        // The level drops 0.02 every 0.05 s, so 0.5 reaches zero in 25 steps, about 1.25 s.
        // AudioSource clamps volume at 0, which lets the loop end.
        while (s.source.volume > 0)
        {
            s.source.volume -= 0.02f;
            yield return new WaitForSeconds(0.05f);
        }

        if (shouldStopAfterFade)
        {
            s.source.Stop();
            yield break;
        }

        // The source is still playing at zero volume, so ToggleSound pauses it. The old volume is
        // then restored, ready for a later UnPause.
        ToggleSound(s);
        s.source.volume = volume;
    }

    public void FadeInSound(Sound s, float targetVolume)
    {
        StartCoroutine(UnFadingSound(s, targetVolume));
    }

    /// <summary>
    /// The level rises 0.01 every 0.05 s until it reaches targetVolume. A target of 0 or less adds
    /// nothing.
    /// </summary>
    public IEnumerator UnFadingSound(Sound s, float targetVolume)
    {
        while (s.source.volume < targetVolume)
        {
            s.source.volume += 0.01f;
            yield return new WaitForSeconds(0.05f);
        }
    }

    // ========= Function to ensure sound preferences are respected. ===========
    public void UpdateSoundPreferences()
    {
        // Awake has already made sure this key exists.
        float volume = PlayerPrefs.GetFloat("SoundVolume");

        UseVolumePreferences("ButtonClick", volume);
        UseVolumePreferences("ReturnClick", volume);
        // Jump and PowerPickUp are doubled, so they are the louder effects (capped at 1 by the
        // source) and still silent at 0.
        UseVolumePreferences("Jump", volume * 2f);
        UseVolumePreferences("CoinPickUp", volume);
        UseVolumePreferences("PowerPickUp", volume * 2f);
        UseVolumePreferences("Explosion", volume);
    }

    public void UpdateMusicPreferences()
    {
        float volume = PlayerPrefs.GetFloat("MusicVolume");

        UseVolumePreferences("MenuMusic", volume);
        UseVolumePreferences("NormalMusic", volume);
        UseVolumePreferences("BossMusic", volume);
    }

    /// <summary>
    /// Unlike the public lookups, this method has no null check, so every name passed in must exist
    /// in sounds.
    /// </summary>
    private void UseVolumePreferences(string name, float volume)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        s.source.volume = volume;
    }

    // ========= Functions to control all sounds ===========

    public void StopAllSounds()
    {
        foreach (Sound s in sounds)
        {
            if (s.source.isPlaying)
            {
                // Stop rewinds the sound, while the fade and toggle methods use Pause, which keeps
                // the playback position.
                s.source.Stop();
            }
        }
    }

    public bool CheckIfSoundPlaying(string name)
    {
        // Returns false for an unknown name as well as for a sound that is not playing.
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            return false;
        }

        if (s.source.isPlaying)
        {
            return true;
        }

        return false;
    }
}
