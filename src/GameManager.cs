/*
 * Stops sound effects for callers, either by clip name across the AudioSources on the SoundManager
 * singleton or as one given source; the tag argument is ignored.
 */
using UnityEngine;

/// <summary>
/// 停止音效（机关用）。tag 只是调用方的标记，这里不用。
/// </summary>
public class GameManager
{
    public static GameManager getInstance()
    {
        return SingletonBH<GameManager>.Instance;
    }

    // 停止所有正在播放、名字为 name 的音效。
    public void stopSfx(string name, string tag)
    {
        AudioSource[] sources = Singleton<SoundManager>.Instance.GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            // Only playing sources whose clip name matches exactly are stopped, and sources
            // without a clip are skipped.
            if (sources[i].isPlaying && null != sources[i].clip && sources[i].clip.name == name)
            {
                sources[i].Stop();
            }
        }
    }

    // 停止这个音效。
    public void stopSfx(AudioSource source, string tag)
    {
        if (null != source)
        {
            source.Stop();
        }
    }

}
