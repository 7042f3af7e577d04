/*
 * Plays sound effects and music from Resources "Sound/" clips through AudioSources on its own
 * object. Effects reuse any source that is neither the music source nor playing, and a new source
 * is added only when all are busy, so the number of sources grows only to the most ever playing at
 * once. Music uses musicSource, which is created on the first PlayMusic. SoundOpen and MusicOpen
 * mute new plays and existing sources separately.
 */
using UnityEngine;

/// <summary>
/// 音效和背景音乐。音效放在本物体的 AudioSource 上，空闲的重复使用；音乐单独一个 AudioSource。
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource musicSource;

    public bool SoundOpen { get; private set; } = true;

    public bool MusicOpen { get; private set; } = true;

    /// <summary>
    /// Plays Resources "Sound/name" and returns the source, so a looping sound can be stopped by
    /// its caller. Never null; muted while sound is off.
    /// </summary>
    public AudioSource PlayAudio(string name, bool loop = false, float volume = 1f)
    {
        AudioSource source = GetFreeSource();
        source.clip = Resources.Load<AudioClip>("Sound/" + name);
        source.loop = loop;
        source.volume = volume;
        // The source is muted instead of left unplayed, so the caller still gets a source it can
        // stop later.
        source.mute = !SoundOpen;
        source.Play();
        return source;
    }

    // 播放背景音乐。
    public void PlayMusic(string name, bool loop, float volume)
    {
        if (null == musicSource)
        {
            // The music source is created only when first needed. Until then, effects may use
            // every source on the object.
            musicSource = gameObject.AddComponent<AudioSource>();
        }
        musicSource.clip = Resources.Load<AudioClip>("Sound/" + name);
        musicSource.loop = loop;
        musicSource.volume = volume;
        musicSource.mute = !MusicOpen;
        musicSource.Play();
    }

    // 关闭音效。
    public void StopSound()
    {
        SoundOpen = false;
        MuteSounds(true);
    }

    // 打开音效。
    public void ResumeSound()
    {
        SoundOpen = true;
        MuteSounds(false);
    }

    // 关闭音乐。
    public void StopMusic()
    {
        MusicOpen = false;
        if (null != musicSource)
        {
            musicSource.mute = true;
        }
    }

    // 打开音乐。
    public void ResumeMusic()
    {
        MusicOpen = true;
        if (null != musicSource)
        {
            musicSource.mute = false;
        }
    }

    // 找一个没在播放的音效 AudioSource，没有就新加一个。
    private AudioSource GetFreeSource()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            // The music source is skipped so an effect never replaces the music.
            if (sources[i] != musicSource && !sources[i].isPlaying)
            {
                return sources[i];
            }
        }
        return gameObject.AddComponent<AudioSource>();
    }

    // 音效静音或取消静音（不动音乐）。
    private void MuteSounds(bool mute)
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            // The music source is left alone so the sound and music switches stay independent.
            if (sources[i] != musicSource)
            {
                sources[i].mute = mute;
            }
        }
    }
}
