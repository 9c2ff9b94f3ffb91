/*
 * Plays background music and sound effects by clip name and fades the volume of the music and
 * ambience sources. A clip is found by name in the inspector arrays, assigned to its source and
 * played. Every public volume call goes through Fade, which keeps at most one fade coroutine per
 * source in RunningFades, so the latest request wins. Each fade captures the starting volume once,
 * lerps toward a fixed target and then snaps to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

    [HideInInspector]
    public AudioSource MainAudioSource;
    bool AnimateVolumeDown;
    bool AnimateVolumeUp;
    float Smooth = 0.1f;
    float i;

    public AudioSource AmbientSound;
	public AudioSource SFXAudioSource;
	public AnimalSound AnimalSFXSource;

    public string ForestMainBGM;
    public string PuzzleMainBGM;
    public string RainPuzzleBGM;
    public string FlashbackBGM;
    public string AfterRainBGM;
    public string ForestDreamStartSFX;
    public AudioClip[] BGMs;
    public AudioClip[] SFXs;
    public AudioClip[] AnimalSounds;

    /// <summary>
    /// Holds at most one fade coroutine per source. The next fade for that source overwrites its
    /// entry, and finished fades are never removed.
    /// </summary>
    Dictionary<AudioSource, Coroutine> RunningFades = new Dictionary<AudioSource, Coroutine>();

    public void SetBGMAndPlay(string name)
    {
        MainAudioSource.clip = GetBGM(name);
        MainAudioSource.Play();
    }
    public void SetSFXAndPlay(string name)
    {
        SFXAudioSource.clip = GetSFX(name);
        SFXAudioSource.Play();
    }
    /// <summary>
    /// Scans the array and returns the first clip whose asset name matches exactly, skipping empty
    /// slots. Returns null when nothing matches, and SetBGMAndPlay then assigns that null as the
    /// clip.
    /// </summary>
    public AudioClip GetBGM(string name)
    {
        foreach (AudioClip aud in BGMs)
        {
            if (!aud)
                continue;
            
            if (aud.name == name)
                return aud;
        }
        return null;
    }
    public AudioClip GetSFX(string name)
    {
        foreach (AudioClip aud in SFXs)
        {
            if (!aud)
                continue;

            if (aud.name == name)
                return aud;
        }
        return null;
    }

    /// <summary>
    /// Taken in Awake so the music source is set before any Start runs in the scene, including this
    /// one.
    /// </summary>
    void Awake()
    {
        MainAudioSource = GetComponent<AudioSource>();
    }

	// Use this for initialization
	void Start () 
    {
        if (AmbientSound)
        {
            AmbientSound.Play();
            // A rate of 0.1 makes progress reach 1 after ten seconds, so the ambience rises from
            // its starting volume to 0.5 over about ten seconds.
            StartCoroutine(VolumeUpSmoothRoutine(AmbientSound, 0.1f, 0.5f));
        }
	}

	// Update is called once per frame
	void Update () 
    {
	}

    public void ToggleVolumeDown(float rate)
    {
        Fade(MainAudioSource, VolumeDownSmoothRoutine(MainAudioSource, rate, 0.0F));
    }
    public void ToggleVolumeUp(float rate)
    {
        Fade(MainAudioSource, VolumeUpSmoothRoutine(MainAudioSource, rate, 0.575f));
    }

    public void ToggleAmbienceVolumeDown(float rate)
    {
        Fade(AmbientSound, VolumeDownSmoothRoutine(AmbientSound, rate, 0f));
    }
    public void ToggleAmbienceVolumeUp(float rate)
    {
        Fade(AmbientSound, VolumeUpSmoothRoutine(AmbientSound, rate, 0.5f));
    }
    public void ToggleVolumeUpWithLimit(float rate, float limit)
    {
        Fade(MainAudioSource, VolumeUpSmoothRoutine(MainAudioSource, rate, limit));
    }

    // A new fade stops the one still running on the same source, so two fades never fight over
    // its volume.
    void Fade(AudioSource audio, IEnumerator routine)
    {
        Coroutine running;
        if (RunningFades.TryGetValue(audio, out running))
            StopCoroutine(running);
        RunningFades[audio] = StartCoroutine(routine);
    }
    void VolumeDownSmoothly()
    {
        if (AnimateVolumeDown && MainAudioSource.volume >= 0f)
        {
            i += Time.deltaTime * Smooth;
            MainAudioSource.volume = Mathf.Lerp(1f, 0f, i);
            if (MainAudioSource.volume <= 0)
            {
                AnimateVolumeDown = false;
                i = 0;
            }
        }
    }
    void VolumeUpSmoothly()
    {
        if (AnimateVolumeUp && MainAudioSource.volume <= 1f)
        {
            i += Time.deltaTime * Smooth;
            MainAudioSource.volume = Mathf.Lerp(0f, 1f, i);
            if (MainAudioSource.volume >= 1)
            {
                AnimateVolumeUp = false;
                i = 0;
            }
        }
    }

    /// <summary>
    /// Progress grows by deltaTime times damping, so the fade lasts 1/damping seconds whatever the
    /// distance: damping 0.5 from 0 to 0.575 takes two seconds. Mathf.Lerp clamps progress at 1,
    /// which lands the volume on the target and ends the loop.
    /// </summary>
    IEnumerator VolumeUpSmoothRoutine(AudioSource audio, float damping, float target)
    {
        float progress = 0f;
        float startvolume = audio.volume;
        while (audio.volume < target)
        {
            progress += Time.deltaTime * damping;
            audio.volume = Mathf.Lerp(startvolume, target, progress);
            yield return null;
        }
        // Sets the exact target, even when the loop never ran because the volume was already at or
        // above it.
        audio.volume = target;
    }
    /// <summary>
    /// Uses the same timing as the up fade: a start volume of 1 falling at damping 0.25 reaches 0
    /// after four seconds.
    /// </summary>
    IEnumerator VolumeDownSmoothRoutine(AudioSource audio, float damping, float target)
    {
        float progress = 0f;
        float startvolume = audio.volume;
        // Mirror of the fade up.
        while (audio.volume > target)
        {
            progress += Time.deltaTime * damping;
            audio.volume = Mathf.Lerp(startvolume, target, progress);
            yield return null;
        }
        audio.volume = target;
    }
}
