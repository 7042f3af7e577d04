/// <summary>
/// Shared enums for gesture and finger phases, ad networks with their ad kinds, callback states and
/// results, store channels, game titles, tip actions and skin unlock sources. Every member has an
/// explicit value, so a stored or passed integer maps to a fixed member.
/// </summary>
public enum ContinuousGesturePhase
{
    None = 0,
    Started = 1,
    Updated = 2,
    Ended = 3,
}

public enum EADType
{
    UnityAds = 0,
    Admob = 1,
    Gad = 2,
    Yomob = 3,
}

public enum EAdjustPosition
{
    TOP = 0,
    BOTTOM = 1,
    LEFT = 2,
    RIGHT = 3,
}

public enum EAdmobType
{
    Banner = 0,
    Interstitial = 1,
    RewardBasedVideo = 2,
    NativeExpress = 3,
}

public enum EAnchor
{
    Top = 0,
    TopLeft = 1,
    TopRight = 2,
    Center = 3,
    CenterLeft = 4,
    CenterRight = 5,
    Bottom = 6,
    BottomLeft = 7,
    BottomRight = 8,
}

public enum EChannelType
{
    AppleStore = 0,
    GooglePlay = 1,
    TapTap = 2,
    CoolApk = 3,
    HYKB = 4,
    KKP = 5,
    JOY360 = 6,
    Game4399 = 7,
    WDJ = 8,
    /// <summary>
    /// None is last, not zero, so a default EChannelType is AppleStore.
    /// </summary>
    None = 9,
}

public enum EGadState
{
    /// <summary>
    /// NoAD is 0, so a default state means no ad.
    /// </summary>
    NoAD = 0,
    ADReceiv = 1,
    ADOpenOverlay = 2,
    ADLeftApplication = 3,
    ADExposure = 4,
    ADClosed = 5,
    ADCloseOverlay = 6,
    ADClicked = 7,
    VideoComplete = 8,
    VideoCached = 9,
    VideoReward = 10,
    VideoError = 11,
    VideoADShow = 12,
    VideoADLoad = 13,
    VideoADExpose = 14,
    VideoADClose = 15,
    VideoADClick = 16,
}

public enum EGadType
{
    Banner = 0,
    Interstitial = 1,
    RewardVideo = 2,
    BannerV2 = 3,
    InterstitialV2 = 4,
    SplashAD = 5,
    NativeExpressAd = 6,
}

public enum EGameType
{
    PixelConnectNumbers = 0,
    SortEverything = 1,
    ToiletSuccess = 2,
    ToiletSuccess2 = 3,
    NormalDice = 4,
    Fireworks = 5,
    Meow = 6,
    WarOfHill = 7,
    EndlessRPG = 8,
    ProgrammerAnger = 9,
    TextAdventure = 10,
    Brain = 11,
    Cowherd = 12,
    Tempo = 13,
    BalloonHero = 14,
    BusSuccess = 15,
    SuperHero = 16,
    Wonderful = 17,
    /// <summary>
    /// None is last, so a default EGameType is PixelConnectNumbers.
    /// </summary>
    None = 18,
}

public enum ETipType
{
    OPEN_URL = 0,
    APP_STORE = 1,
    QUN = 2,
}

public enum FingerHoverPhase
{
    None = 0,
    Enter = 1,
    Exit = 2,
}

public enum FingerMotionPhase
{
    None = 0,
    Started = 1,
    Updated = 2,
    Ended = 3,
}

public enum GestureRecognitionState
{
    Ready = 0,
    Started = 1,
    InProgress = 2,
    Failed = 3,
    Ended = 4,
    /// <summary>
    /// Shares 4 with Ended, so the two compare equal and ToString of 4 may return either name.
    /// </summary>
    Recognized = 4,
}

public enum GestureResetMode
{
    Default = 0,
    NextFrame = 1,
    EndOfTouchSequence = 2,
}

public enum MouseAxis
{
    x = 0,
    y = 1,
}

public enum SkinGetType
{
    Default = 0,
    Coin = 1,
    Video = 2,
    LevelCount = 3,
    Level = 4,
    Wheel = 5,
    DailyReward = 6,
    ContinueLogin = 7,
}

public enum YMADState
{
    Success = 0,
    Failed = 1,
    Close = 2,
}
