/*
 * Looks up fixed interface strings by key. An unknown key is returned unchanged, so
 * GetString("missing") gives "missing".
 */
using System.Collections.Generic;

/// <summary>
/// 界面文字表（中文）。找不到的 key 原样返回。
/// </summary>
public class LocalizationBH : SingletonBH<LocalizationBH>
{
    private Dictionary<string, string> stringDic = new Dictionary<string, string>
    {
        { "instruction", "点击、拖动各种机关，保护好气球，带着英雄飞到顶部！" },
        { "btnOK", "确定" },
        { "adsNotReady", "广告还没准备好，请稍后再试" },
    };

    public string GetString(string key)
    {
        string value;
        if (stringDic.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }
}
