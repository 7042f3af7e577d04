/*
 * Central game controller held as a singleton: it builds the chapter table and matching save
 * archives, loads skins, coins, ad-view count and the full-coin timestamp from PlayerPrefs, and
 * holds references to the UI panels. Start runs these steps in order, because the archives read
 * chapter level counts and skin ownership needs the skin list. Level flow goes from StartLevel to
 * CreateNewLevel, which loads a prefab by chapter and level id, and GameResult saves PlayUI's star
 * count before showing the result panel. Unlocking comes from scores: a chapter opens when the
 * previous chapter's last level has a score, and a level opens when the previous level has one.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 游戏控制器
/// </summary>
public class GameCtrl : Singleton<GameCtrl>
{

    public List<ChapterDataBase> chapterDBList = new List<ChapterDataBase>();//章节元数据
    public List<ChapterArchive> chapterArchiveList = new List<ChapterArchive>();//章节存档

    public List<SkinData> skinDataList = new List<SkinData>();//所有皮肤数据

    private List<SkinData> tempSkinDataList = new List<SkinData>();//皮肤临时队列


    /// <summary>
    /// Skin id to owned flag, filled for every listed skin at start and mirrored to PlayerPrefs by
    /// GetSkin.
    /// </summary>
    public Dictionary<int, bool> getSkinDic = new Dictionary<int, bool>();

    /// <summary>
    /// When true, Start skips InitUI, so no panel is shown on launch.
    /// </summary>
    public bool testMode = false;//测试模式

    public int coin = 0;//玩家金币
    public int videoCount = 0;//已看视频广告数

    public int curSkinId = 0;//当前穿戴皮肤id

    /// <summary>
    /// Zero-based chapter and level ids; together they name the level prefab that CreateNewLevel
    /// loads.
    /// </summary>
    public int chapterId = 0;//当前章节id 
    public int levelId = 0;//当前关卡id
    public Level curLevel = null;//当前关卡

    /// <summary>
    /// Seconds since DateTime.MinValue (see DateTime2SecondTime), saved as a string in PlayerPrefs.
    /// </summary>
    public long fullCoinTime = 0;//满金币时间戳

    public GameObject uiSkyObject;

    public MainUI mainUI;
    public ChapterUI chapterUI;
    public LevelUI levelUI;
    public PlayUI playUI;
    public ResultUI resultUI;
    public SettingUI settingUI;
    public SkinUI skinUI;
    public TripleRewardCoinUI tripleRewardCoinUI;
    public PauseUI pauseUI;
    public GetSkinUI getSkinUI;
    public AddCoinUI addCoinUI;

    public delegate void RewardVideoCallBack();
    /// <summary>
    /// Pending reward action, set by ShowRewardVideo and invoked by the ad result handlers.
    /// </summary>
    private RewardVideoCallBack rewardVideoCallBack;

    /// <summary>
    /// Stores the callback, then ShowUnityVideoAds invokes it immediately, so the reward runs
    /// before this method returns.
    /// </summary>
    public void ShowRewardVideo(RewardVideoCallBack callback)
    {
        rewardVideoCallBack = callback;

        {
            ShowUnityVideoAds();
        }
    }

    /// <summary>
    /// A reward event runs the pending callback and then clears it; an error falls back to
    /// ShowUnityVideoAds, which runs the same callback.
    /// </summary>
    private void OnGadCallBack(EGadState stateAD)
    {
        if (stateAD == EGadState.VideoReward)
        {
            rewardVideoCallBack();
            rewardVideoCallBack = null;
        }
        else if (stateAD == EGadState.VideoError)
        {
            ShowUnityVideoAds();
        }
    }

    /// <summary>
    /// Only Finished grants the reward; Skipped and Failed both show the same two-second tip and
    /// leave the callback set.
    /// </summary>
    private void OnUnityAdsCallBack(ShowResult showResult)
    {
        switch (showResult)
        {
            case ShowResult.Finished:
                rewardVideoCallBack();
                break;
            case ShowResult.Skipped:
                Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("广告播放失败", 2f);
                break;
            case ShowResult.Failed:
                Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("广告播放失败", 2f);
                break;
        }
    }

    private void ShowUnityVideoAds()
    {
        rewardVideoCallBack();
    }
    
    /// <summary>
    /// banner广告
    /// </summary>
    public void ShowBanner()
    {
    }
    //插屏广告
    public bool ShowInterstitial()
    {
        // Admob takes priority and its result is passed through; the Gad branch and the case with
        // neither SDK both return false.
        if (Singleton<SDKManager>.Instance.Admob)
        {
            return Singleton<AdmobSDK>.Instance.ShowInterstitial();
        }
        else if (Singleton<SDKManager>.Instance.Gad)
        {
            Singleton<GadSDK>.Instance.ShowInterstitialADV2();
        }
        return false;
    }
    //加载插屏广告
    public void LoadInterstitial()
    {
        // Unlike ShowInterstitial, the two checks are independent, so when both SDK flags are set
        // both SDKs preload.
        if (Singleton<SDKManager>.Instance.Admob)
        {
            Singleton<AdmobSDK>.Instance.LoadInterstitial();
        }
        if (Singleton<SDKManager>.Instance.Gad)
        {
            Singleton<GadSDK>.Instance.LoadInterstitialADV2();
        }
    }
    // Use this for initialization
    void Start()
    {

        // Order matters: InitArchive reads the chapter list built by InitDataBase, and the skin
        // list must be loaded before anything looks up the current skin.
        InitDataBase();//初始化数据库
        InitArchive();//初始化存档
        InitSkinData();//皮肤
        InitGameData();//游戏数据 
        if (!testMode)
        {
            InitUI();//初始化ui
        }

        Singleton<SoundManager>.Instance.PlayMusic(UConst.AUDIO_BGMUSIC, true, .6f);
    }
    /// <summary>
    /// 初始化游戏数据库
    /// </summary>
    void InitDataBase()
    {
        chapterDBList.Clear();
        // Chapter ids must be 0 to n-1 in list order, since ChapterUI uses list indices as ids and
        // IsChapterOpen looks up id - 1. The third argument is the level count; e.g. chapter 1 has
        // 12 levels, worth 36 stars.
        chapterDBList.Add(new ChapterDataBase(0, "引导", 10));//章节，章节名，有几关
        chapterDBList.Add(new ChapterDataBase(1, "风扇", 12));//章节，章节名，有几关
        chapterDBList.Add(new ChapterDataBase(2, "火焰", 5));//章节，章节名，有几关
        chapterDBList.Add(new ChapterDataBase(3, "仙人掌", 10));//章节，章节名，有几关
        chapterDBList.Add(new ChapterDataBase(4, "硫酸雨", 6));//章节，章节名，有几关
    }
    /// <summary>
    /// 初始化存档策
    /// </summary>
    void InitArchive()
    {
        // One archive per chapter, each loading its own level scores from PlayerPrefs in its
        // constructor.
        for (int i = chapterDBList.Count, k = 0; k < i; k++)
        {
            chapterArchiveList.Add(new ChapterArchive(chapterDBList[k].chapterId));
        }
    }
    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    void InitGameData()
    {
        coin = PlayerPrefs.GetInt(UConst.KEY_COIN_COUNT, UConst.VALUE_DEFAULT_COIN_COUNT);
        videoCount = PlayerPrefs.GetInt(UConst.KEY_VIDEO_COUNT, 0);
        // On first run no timestamp is saved, so the current time becomes the full-coin time and
        // is stored; later runs parse the saved string.
        string temp = PlayerPrefs.GetString(UConst.KEY_FULLCOIN_TIME, string.Empty);
        if (string.IsNullOrEmpty(temp))
        {
            UpdateFullCoinTime(DateTime2SecondTime(DateTime.Now));
        }
        else
        {
            fullCoinTime = long.Parse(temp);
        }
    }
    /// <summary>
    /// 更新满金币时间戳
    /// </summary>
    /// <param name="secondTime"></param>
    public void UpdateFullCoinTime(long secondTime)
    {
        fullCoinTime = secondTime;
        PlayerPrefs.SetString(UConst.KEY_FULLCOIN_TIME, secondTime.ToString());
    }
    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="coinValue"></param>
    public void UpdateCoin(int coinValue)
    {
        // Accepts positive or negative amounts and saves the new total at once; no lower bound is
        // applied.
        coin += coinValue;
        PlayerPrefs.SetInt(UConst.KEY_COIN_COUNT, coin);
    }
    /// <summary>
    /// 增加视频广告观看次数
    /// </summary>
    /// <param name="videoValue"></param>
    public void UpdateVideoCount(int videoValue)
    {
        videoCount += videoValue;
        PlayerPrefs.SetInt(UConst.KEY_VIDEO_COUNT, videoCount);
    }
    /// <summary>
    /// Rebuilds skinDataList in a fixed display order by looking up each named skin in the current
    /// skinDataList; a name that is not found is logged by GetSkinDataByName and skipped, and skins
    /// whose names are not listed here are dropped.
    /// </summary>
    void ModifySkinDataQueue()
    {
        tempSkinDataList.Clear();
        if (GetSkinDataByName("纯白") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("纯白"));
        }
        if (GetSkinDataByName("纯色1") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("纯色1"));
        }
        if (GetSkinDataByName("纯色2") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("纯色2"));
        }
        if (GetSkinDataByName("纯色3") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("纯色3"));
        }
        if (GetSkinDataByName("纯色4") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("纯色4"));
        }
        if (GetSkinDataByName("小猫1") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("小猫1"));
        }
        if (GetSkinDataByName("旺仔") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("旺仔"));
        }
        if (GetSkinDataByName("小新") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("小新"));
        }
        if (GetSkinDataByName("哪吒") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("哪吒"));
        }
        if (GetSkinDataByName("小黄人") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("小黄人"));
        }
        if (GetSkinDataByName("蘑菇头") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("蘑菇头"));
        }
        if (GetSkinDataByName("佩奇") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("佩奇"));
        }
        if (GetSkinDataByName("索隆") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("索隆"));
        }
        if (GetSkinDataByName("孙悟空") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("孙悟空"));
        }
        if (GetSkinDataByName("美国队长") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("美国队长"));
        }
        if (GetSkinDataByName("忍者神龟") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("忍者神龟"));
        }
        if (GetSkinDataByName("绿巨人") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("绿巨人"));
        }
        if (GetSkinDataByName("钢铁侠") != null)
        {
            tempSkinDataList.Add(GetSkinDataByName("钢铁侠"));
        }

        // After this assignment, skinDataList and tempSkinDataList refer to the same list object.
        skinDataList = tempSkinDataList;
    }
    void InitSkinData()
    {
        ModifySkinDataQueue();

        getSkinDic.Clear();

        curSkinId = PlayerPrefs.GetInt(UConst.KEY_SKIN_ID, UConst.VALUE_DEFAULT_SKIN_ID);
        // A skin is owned only when its saved flag is positive; a missing key reads as -1, meaning
        // not owned.
        for (int i = skinDataList.Count, k = 0; k < i; k++)
        {
            bool have = PlayerPrefs.GetInt(string.Format(UConst.KEY_IS_HAVE_SKIN, skinDataList[k].skinId), -1) > 0;
            getSkinDic.Add(skinDataList[k].skinId, have);
        }

        // Requires the default skin id to be in skinDataList, otherwise the indexer throws
        // KeyNotFoundException; if that skin is not yet owned it is granted, so it is always
        // available to wear.
        if (!getSkinDic[UConst.VALUE_DEFAULT_SKIN_ID])
        {
            GetSkin(UConst.VALUE_DEFAULT_SKIN_ID);
        }
    }

    /// <summary>
    /// Marks a skin owned both in PlayerPrefs and in the dictionary; ids not yet in the dictionary
    /// are added, and repeating the call changes nothing.
    /// </summary>
    public void GetSkin(int skinId)
    {
        PlayerPrefs.SetInt(string.Format(UConst.KEY_IS_HAVE_SKIN, skinId), 1);
        if (getSkinDic.ContainsKey(skinId))
        {
            getSkinDic[skinId] = true;
        }
        else
        {
            getSkinDic.Add(skinId, true);
        }
    }

    /// <summary>
    /// Only records and saves the chosen id; ownership is not checked here.
    /// </summary>
    public void UpdateSkin(int skinId)
    {
        curSkinId = skinId;
        PlayerPrefs.SetInt(UConst.KEY_SKIN_ID, skinId);
    }


    void InitUI()
    {
        mainUI.Show();
        ShowUISkyObject(true);
    }
    /// <summary>
    /// 章节是否打开
    /// </summary>
    /// <param name="chapterId"></param>
    /// <returns></returns>
    public bool IsChapterOpen(int chapterId)
    {
        // Chapter 0 and any negative id are always open. Chapter n opens once the last level
        // (levelCount - 1) of chapter n-1 has a positive score; e.g. chapter 2 needs a score on
        // level 11 of chapter 1, which has 12 levels.
        if (chapterId < 1)
        {
            return true;
        }
        else
        {
            // Both lookups return null for unknown ids, so chapter id - 1 must exist in both
            // lists.
            ChapterArchive tempArchive = GetChapterArchiveByID(chapterId - 1);
            ChapterDataBase tempDataBase = GetChapterDataBaseById(chapterId - 1);
            if (tempArchive.GetLevelScore(tempDataBase.levelCount - 1) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 章节中的关卡是否打开
    /// </summary>
    /// <param name="chapterId"></param>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public bool IsLevelOpen(int chapterId, int levelId)
    {
        // A level can open only inside an open chapter: level 0 then always opens, and level n
        // opens when level n-1 of the same chapter has a positive score.
        if (IsChapterOpen(chapterId))
        {
            if (levelId < 1)
            {
                return true;
            }
            else
            {
                ChapterArchive tempArchive = GetChapterArchiveByID(chapterId);
                if (tempArchive.GetLevelScore(levelId - 1) > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 通过章节id寻找章节元数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ChapterDataBase GetChapterDataBaseById(int id)
    {
        // Linear search that returns null when no chapter has the id.
        for (int i = 0; i < chapterDBList.Count; i++)
        {
            if (chapterDBList[i].chapterId == id)
            {
                return chapterDBList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 通过章节id寻找章节存档
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ChapterArchive GetChapterArchiveByID(int id)
    {
        for (int i = 0; i < chapterArchiveList.Count; i++)
        {
            if (chapterArchiveList[i].chapterId == id)
            {
                return chapterArchiveList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据id获取皮肤数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public SkinData GetSkinDataById(int id)
    {
        for (int i = 0; i < skinDataList.Count; i++)
        {
            if (skinDataList[i].skinId == id)
            {
                return skinDataList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据名称获取皮肤数据
    /// </summary>
    /// <param name="skinName"></param>
    public SkinData GetSkinDataByName(string skinName)
    {
        for (int i = 0; i < skinDataList.Count; i++)
        {
            if (skinDataList[i].desStr == skinName)
            {
                return skinDataList[i];
            }
        }
        // A missing name logs a message and returns null, which ModifySkinDataQueue uses to skip
        // absent skins.
        Debug.Log(string.Format("不存在名字为{0}的皮肤元数据", skinName));
        return null;
    }
    /// <summary>
    /// 获取当前佩戴皮肤数据
    /// </summary>
    /// <returns></returns>
    public SkinData GetCurSkinData()
    {
        // Returns null if the saved skin id is not in skinDataList.
        return GetSkinDataById(curSkinId);
    }

    /// <summary>
    /// 比赛结果
    /// </summary>
    /// <param name="result"></param>
    public void GameResult(bool result)
    {
        // Closes the pause panel first in case the result arrives while the game is paused.
        if (pauseUI.IsShow())
        {
            pauseUI.Hide();
        }
        if (result)
        {
            // Only wins are recorded, using PlayUI's current star count; UpdateLevelScore keeps
            // the higher of the old and new scores.
            GetChapterArchiveByID(chapterId).UpdateLevelScore(levelId, Singleton<GameCtrl>.Instance.playUI.starCount);
        }
        playUI.Hide();
        resultUI.Show(result);
    }
    #region 关卡
    /// <summary>
    /// 开始关卡
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="lid"></param>
    public void StartLevel(int cid, int lid)
    {
        chapterId = cid;
        levelId = lid;
        // The old level is destroyed before the new one is instantiated, so only one level object
        // exists.
        ClearCurLevel();
        CreateNewLevel();
        ShowUISkyObject(false);

        // Preloads an interstitial each time a level starts.
        LoadInterstitial();
    }
    /// <summary>
    /// 重开游戏
    /// </summary>
    public void ReplayLevel()
    {
        // Reuses the stored chapter and level ids, so StartLevel must have run first.
        ClearCurLevel();
        CreateNewLevel();
    }
    /// <summary>
    /// 清楚当前关卡
    /// </summary>
    public void ClearCurLevel()
    {
        if (null != curLevel)
        {
            // DestroyImmediate removes the object at once rather than at the end of the frame, so
            // the old level never exists alongside the new one.
            UnityEngine.Object.DestroyImmediate(curLevel.gameObject);
            curLevel = null;
        }
    }
    /// <summary>
    /// 创建新关卡
    /// </summary>
    void CreateNewLevel()
    {
        // The prefab path comes from the zero-based ids, e.g. chapter 1 level 3 loads
        // Level/level1_3; Resources.Load returns null when no such prefab exists.
        GameObject tempLevelObject = UnityEngine.Object.Instantiate(Resources.Load(string.Format("Level/level{0}_{1}", chapterId, levelId))) as GameObject;
        tempLevelObject.SetActive(true);
        tempLevelObject.transform.position = Vector3.zero;
        tempLevelObject.transform.localScale = Vector3.one;
        curLevel = tempLevelObject.GetComponent<Level>();

        // Init spawns the hero with the currently worn skin.
        curLevel.Init();//关卡初始化
    }
    #endregion
    /// <summary>
    /// 是否显示
    /// </summary>
    /// <param name="show"></param>
    public void ShowUISkyObject(bool show)
    {
        uiSkyObject.SetActive(show);
    }

    public long DateTime2SecondTime(DateTime dt)
    {
        // Whole seconds since DateTime.MinValue, not a Unix timestamp; e.g. a DateTime of
        // 25,000,000 ticks gives 2.
        return dt.Ticks / TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// 获取当前总星星数
    /// </summary>
    /// <returns></returns>
    public int GetCurTotalStar()
    {
        int totol = 0;
        for (int i = chapterArchiveList.Count, k = 0; k < i; k++)
        {
            // Sum of earned stars across all chapter archives.
            totol += chapterArchiveList[k].GetTotalStar();
        }
        return totol;
    }
    /// <summary>
    /// 获取总星星数
    /// </summary>
    /// <returns></returns>
    public int GetTotalStar()
    {
        int totol = 0;
        for (int i = chapterDBList.Count, k = 0; k < i; k++)
        {
            // The maximum is three stars per level; with the built-in table, 10 + 12 + 5 + 10 + 6
            // = 43 levels gives 129.
            totol += chapterDBList[k].levelCount * 3;
        }
        return totol;
    }
    /// <summary>
    /// 获取通关关卡总数
    /// </summary>
    /// <returns></returns>
    public int GetPassLevelCount()
    {
        int totol = 0;
        for (int i = chapterArchiveList.Count, k = 0; k < i; k++)
        {
            // Counts levels with a positive score across all chapters.
            totol += chapterArchiveList[k].GetLevelPassCount();
        }
        return totol;
    }


    public void Ads2Coin()
    {
        // The reward opens AddCoinUI with the ad amount and counts one more video view; the coins
        // are credited only when that panel is closed.
        ShowRewardVideo(
           () =>
           {
               addCoinUI.Show(UConst.VALUE_AD2COIN_COUNT);
               UpdateVideoCount(1);
           });
    }
}
