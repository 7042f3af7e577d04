/*
 * Fills one recommended-game entry. Null data hides the entry; otherwise the icon loads from
 * Resources under the gameType name, the game's name is shown, and a click opens the url.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面里的推荐游戏：图标、名字，点击打开它的地址。
/// </summary>
public class SelviLinGameItem : MonoBehaviour
{
    public Image iconImage;
    public Text nameText;
    public Button button;

    public void Init(SelviLinGameData data)
    {
        // 没有可推荐的游戏就隐藏。
        if (null == data)
        {
            gameObject.SetActive(false);
            return;
        }

        iconImage.sprite = Resources.Load<Sprite>(UConst.HKeyGameIconPath + data.gameType);
        nameText.text = data.gameName;
        // Clearing the listeners first keeps repeated Init calls from stacking several open
        // actions.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            Application.OpenURL(data.url);
        });
    }
}
