using UnityEngine;

/// <summary>
/// 游戏状态：弹出说明或提示面板时锁住游戏。
/// </summary>
public class GameData
{
    public static GameData getInstance()
    {
        return SingletonBH<GameData>.Instance;
    }

    /// <summary>
    /// With pauseTime, play stops (timeScale 0) while locked and resumes when unlocked.
    /// </summary>
    public void lockGame(bool locked, bool pauseTime)
    {
        if (pauseTime)
        {
            Time.timeScale = locked ? 0f : 1f;
        }
    }
}
