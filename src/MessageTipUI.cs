using UnityEngine.UI;

/// <summary>
/// 提示面板：显示一段文字，过几秒自动隐藏。
/// </summary>
public class MessageTipUI : BasePanelUI
{
    public Text tipText;

    public void ShowTip(string text, float seconds)
    {
        tipText.text = text;
        Show();
        // A new tip restarts the timer.
        CancelInvoke("Hide");
        Invoke("Hide", seconds);
    }
}
