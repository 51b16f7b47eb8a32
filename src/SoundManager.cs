/*
 * Persistent singleton that plays clips loaded from Resources under "Audio/" through two
 * AudioSources: one for paths containing "sounds" and one for everything else, treated as music.
 * Volumes are read and written through GlobalGameController's volume options, and the getters fall
 * back to the VolumeOptionsData defaults when no controller exists. Each public method first
 * normalizes the path, then loads the clip and picks its source from the path. Looped clips
 * replace the source's clip and can fade in, while one-shot clips play over whatever is already on
 * the source. A single isFading flag covers both sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    private AudioSource musicSource;
    private AudioSource soundSource;

    /// <summary>
    /// Unlike the getter, the setter has no fallback and needs GlobalGameController.instance to
    /// exist.
    /// </summary>
    public float musicVolume
    {
        get
        {
            GlobalGameController controler = GlobalGameController.instance;
            return controler ? controler.GetVolumeOptions().musicVolume : VolumeOptionsData.DEFAULT_MUSIC_VOLUME;
        }
        
        private set
        {
            GlobalGameController.instance.GetVolumeOptions().musicVolume = value;
        }
    }

    public float soundVolume
    {
        get
        {
            GlobalGameController controler = GlobalGameController.instance;
            return controler ? controler.GetVolumeOptions().soundVolume : VolumeOptionsData.DEFAULT_SOUND_VOLUME;
        }
        
        private set
        {
            GlobalGameController.instance.GetVolumeOptions().soundVolume = value;
        }
    }

    private AudioClip[] music;
    private AudioClip[] sounds;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on a
            // duplicate.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // Both sources are created at runtime: musicSource is the first one added and soundSource
        // the second.
        musicSource = gameObject.AddComponent<AudioSource>();
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    
    public void PlaySound(string path, bool loop = false, float fadeTime = 1.5f)
    {
        path = PathRefactor(path);
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (!clip)
        {
            Debug.Log("Sound not found!");
            return;
        }
        AudioSource source = GetGroupSource(path);
        if (source)
        {
            if (loop)
            {
                source.clip = clip;
                source.loop = loop;
                source.Play();
                // A fade-in starts only if no fade is running on either source; otherwise the
                // target volume is set at once.
                if (fadeTime != 0 && isFading == false)
                {
                    StartCoroutine(fadeSound(source, 0, GetGroupVolume(path), fadeTime));
                }
                else
                {
                    source.volume = GetGroupVolume(path);
                }
            }
            else
            {
                // PlayOneShot leaves source.clip unchanged, so SoundIsPlaying, PauseSound and
                // StopSound match only clips started with loop.
                source.PlayOneShot(clip, GetGroupVolume(path));
            }
        }
    }
    private bool isFading = false;
    /// <summary>
    /// The fade interpolates by scaled Time.time; for example, a fade from 0 to 0.35 over 1.5
    /// seconds reaches 0.175 at 0.75 seconds and ends once the volume equals endVolume.
    /// </summary>
    IEnumerator fadeSound(AudioSource source, float startVolume, float endVolume, float fadeTime)
    {
        isFading = true;
        float startTime = Time.time;
        source.volume = startVolume;
        while (true)
        {
            if (fadeTime == 0)
            {
                source.volume = endVolume;
                break;
            }
            float elapsed = Time.time - startTime;
            source.volume = Mathf.Clamp01(Mathf.Lerp(startVolume, endVolume, elapsed / fadeTime));
            if (source.volume == endVolume)
            {
                break;
            }
            yield return null;
        }
        isFading = false;
    }
    public bool SoundIsPlaying(string path)
    {
        path = PathRefactor(path);
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (!clip)
        {
            Debug.Log("Sound not found!");
            return false;
        }
        AudioSource source = GetGroupSource(path);
        if (source && source.isPlaying && source.clip == clip)
        {
            return true;
        }
        return false;
    }

    public void PauseSound(string path, bool paused)
    {
        path = PathRefactor(path);
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (!clip)
        {
            Debug.Log("Sound not found!");
            return;
        }
        AudioSource source = GetGroupSource(path);
        if (source && source.clip == clip)
        {
            if (paused && source.isPlaying)
            {
                source.Pause();
            }
            else
            {
                // Any call that does not both ask to pause and find the source playing resumes the
                // source instead.
                source.UnPause();
            }
        }
    }

    public void StopSound(string path, float fadeTime = 0f)
    {
        path = PathRefactor(path);
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (!clip)
        {
            Debug.Log("Sound not found!");
            return;
        }
        AudioSource source = GetGroupSource(path);
        if (source && source.isPlaying && source.clip == clip)
        {
            source.Stop();
        }
    }
    
    
    public void SetSoundVolume(float volume)
    {
        // The volume is clamped to 0..1, so SetSoundVolume(1.4) stores 1.0.
        volume = Mathf.Clamp(volume, 0, VolumeOptionsData.MAX_SOUND_VOLUME);
        soundVolume = volume;
        // Stopping the fade keeps it from overwriting the new volume. StopAllCoroutines ends every
        // coroutine on this component, so a fade on the other source is finished at once.
        if (isFading)
        {
            StopAllCoroutines();
            isFading = false;
            musicSource.volume = musicVolume;
        }
        soundSource.volume = volume;
    }
    
    public void SetMusicVolume(float volume)
    {
        // Music is capped lower: SetMusicVolume(1) stores 0.7.
        volume = Mathf.Clamp(volume, 0, VolumeOptionsData.MAX_MUSIC_VOLUME);
        musicVolume = volume;
        // A running fade is stopped here for the same reason as in SetSoundVolume.
        if (isFading)
        {
            StopAllCoroutines();
            isFading = false;
            soundSource.volume = soundVolume;
        }
        musicSource.volume = volume;
    }

    /// <summary>
    /// "music/menu.ogg" becomes "Audio/music/menu"; a path that already contains "Audio/" anywhere
    /// gets no prefix.
    /// </summary>
    private string PathRefactor(string path)
    {
        path = path.Replace(".ogg", "");
        if (!path.Contains("Audio/"))
        {
            path = "Audio/" + path;
        }
        return path;
    }

    /// <summary>
    /// "sounds" is checked first, so a path containing both words uses the sound volume, and a path
    /// containing neither plays at volume 0.
    /// </summary>
    private float GetGroupVolume(string path)
    {
        if (path.Contains("sounds"))
        {
            return soundVolume;
        }

        if (path.Contains("music"))
        {
            return musicVolume;
        }

        return 0;
    }

    /// <summary>
    /// Any path without "sounds" goes to the music source.
    /// </summary>
    private AudioSource GetGroupSource(string path)
    {
        if (path.Contains("sounds"))
        {
            return soundSource;
        }

        return musicSource;
    }
}
