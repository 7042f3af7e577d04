/// <summary>
/// 广告开关：哪个广告平台开启（场景里没开就都不用）。
/// </summary>
public class SDKManager : Singleton<SDKManager>
{
    public bool Admob;
    public bool Gad;
}
