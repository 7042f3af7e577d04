using UnityEngine;

/// <summary>
/// 工具方法。
/// </summary>
public static class Util
{
    /// <summary>
    /// Makes an active copy of the prefab under parent and returns its T.
    /// </summary>
    public static T CreateItem<T>(GameObject prefab, Transform parent) where T : Component
    {
        GameObject item = Object.Instantiate(prefab, parent);
        item.SetActive(true);
        return item.GetComponent<T>();
    }

    /// <summary>
    /// Seconds as "hh:mm:ss", e.g. 3725 gives "01:02:05".
    /// </summary>
    public static string GetStringByTime(int seconds)
    {
        int hour = seconds / 3600;
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
    }
}
