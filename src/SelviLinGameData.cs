/// <summary>
/// 推荐的其他游戏（同一开发者）。
/// </summary>
[System.Serializable]
public class SelviLinGameData
{
    /// <summary>
    /// Its enum name is appended to the icon resource path.
    /// </summary>
    public EGameType gameType;
    public string gameName;
    /// <summary>
    /// Opened when the item is clicked.
    /// </summary>
    public string url;
}
