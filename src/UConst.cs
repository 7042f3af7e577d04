/*
 * Shared constants: PlayerPrefs keys, some of them format strings taking ids (e.g. chapter 1 level
 * 3 scores live under chapter1level3), default values, audio clip names, resource paths, panel
 * prefab names and analytics event names. The keys are read and written across several classes, so
 * changing one of these strings orphans existing saved data.
 */
using UnityEngine;


public class UConst
{
    /// <summary>
    /// playerprefs存档key
    /// </summary>
    public const string KEY_LEVEL_SCORE = "chapter{0}level{1}";//游戏章节关卡
    /// <summary>
    /// Format key filled with the skin id, e.g. skin id 9 gives skin9; its value is 1 once the skin
    /// is owned.
    /// </summary>
    public const string KEY_IS_HAVE_SKIN = "skin{0}";//是否解锁皮肤
    /// <summary>
    /// Saved id of the worn skin.
    /// </summary>
    public const string KEY_SKIN_ID = "skin";//已有皮肤
    public const string KEY_BALLOON_ID = "balloon";//已有球囊
    public const string KEY_COIN_COUNT = "coincount";//金币个数
    public const string KEY_VIDEO_COUNT = "videocount";//视频个数
    /// <summary>
    /// Holds a string of seconds since DateTime.MinValue.
    /// </summary>
    public const string KEY_FULLCOIN_TIME = "fullcointime";//满金币时间倒计时
                                                           //没有价格一说 均为解锁
    public const int VALUE_DEFAULT_SKIN_ID = 9;//默认纯色穿戴
    /// <summary>
    /// Starting coins when no saved count exists.
    /// </summary>
    public const int VALUE_DEFAULT_COIN_COUNT = 100;//默认金币个数
    public const int VALUE_FULLCOIN_COUNT = 600;//默认满金币个数

    public const int VALUE_FULLCOIN_CYCLE_TIME = 18000;//满金币时间间隔
    public const int VALUE_ONE_STAR_TIME = 60;//得一颗星所需时间
    /// <summary>
    /// Coins granted per rewarded video through Ads2Coin.
    /// </summary>
    public const int VALUE_AD2COIN_COUNT = 1000;//广告换取金币值


    //音效资源名
    public const string AUDIO_BGMUSIC = "bgmusic";//游戏背景音效
    public const string AUDIO_CLICK = "click";//点击
    public const string AUDIO_BALLOON = "balloon";//充气
    public const string AUDIO_AIR = "air";//气体
    public const string AUDIO_Explosion = "explosion";//爆炸
    public const string AUDIO_FAN = "fan";//风扇
    public const string AUDIO_FLAME = "flame";//火
    /// <summary>
    /// Same clip name as AUDIO_Explosion, so either constant plays the same clip.
    /// </summary>
    public const string AUDIO_EXPLOSION = "explosion";//爆炸
    public const string AUDIO_ARROW = "arrow";//箭矢
    public const string AUDIO_ROCKET = "rocket";//火箭筒
    public const string AUDIO_RUDDER = "rudder";//舵
    /// <summary>
    /// AddCoinUI plays this clip name as a literal rather than through this constant.
    /// </summary>
    public const string AUDIO_COIN = "coin";

    public const string AUDIO_PRO_SUCCESS = "BHSuccess"; //老板键通过
    public const string AUDIO_STAR = "BHStar"; //老板键通过星星得分

    #region SDKManager

    //图片路径
    public const string TipDataImagePath = "UI/Art/AdsImage/";
    //运营ui图片路径
    public const string HKeyGameIconPath = "UI/Art/ICON/";
    public const string EnterGameNumber = "EnterGameNumber_u";
    public const string APP_ID = "";
    #endregion SDKManager

    #region Panel_PrefabName

    //面板：广告推荐
    public const string AdsPanel_PrefabName = "AdsPanel";
    //面板：MessageBoxUI
    public const string MessageBoxUI_PrefabName = "MessageBoxUI";
    //面板：提示面板
    public const string MessageTipUI_PrefabName = "MessageTipUI";


    #endregion Panel_PrefabName

    #region Item

    //Item：HKeyGameItem
    public const string Item_HKeyGameItem = "HKeyGameItem";


    #endregion Item

    #region UMEvent

    //激励视频 成功
    public const string UM_Event_RewardVideo_UnityAds = "RewardVideo_UnityAds";
    public const string UM_Event_RewardVideo_Admob = "RewardVideo_Admob";
    public const string UM_Event_RewardVideo_GDT = "RewardVideo_GDT";

    #endregion UMEvent
}
