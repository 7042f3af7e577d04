using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 版本、渠道和推荐游戏。
/// </summary>
public class Main : Singleton<Main>
{
    public string showVersion = "v1.0.0";
    public EChannelType channelType;
    // 推荐的其他游戏。
    public List<SelviLinGameData> selviLinGameDataList = new List<SelviLinGameData>();

    /// <summary>
    /// Opens this game's store page: the App Store link on the Apple channel, else the Android
    /// market page.
    /// </summary>
    public void OpenCurGameOnMarket()
    {
        if (channelType == EChannelType.AppleStore)
        {
            Application.OpenURL(Const.AppId);
        }
        else
        {
            Application.OpenURL("market://details?id=" + Const.AndroidBuddleId);
        }
    }

    // 随机一个推荐游戏，列表为空时返回 null。
    public SelviLinGameData GetRandomSelviLinGameData()
    {
        if (selviLinGameDataList.Count == 0)
        {
            return null;
        }
        return selviLinGameDataList[Random.Range(0, selviLinGameDataList.Count)];
    }
}
