/*
 * Panel that shows a pending coin reward and credits it on dismissal: Show stores the amount and
 * prints it as "+N", and the back button plays a sound, passes the stored amount to
 * GameCtrl.UpdateCoin and hides.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加金币ui
/// </summary>
public class AddCoinUI : BasePanelUI
{
    public Text coinCountText;
    public Button backBtn;

    private int coinCount;

    public override void BtnEvent()
    {
        base.BtnEvent();

        backBtn.onClick.AddListener(delegate
        {
            Singleton<SoundManager>.Instance.PlayAudio("coin", false, 1f);
            // Coins are added only here, so the amount credited is whatever the most recent Show
            // call stored.
            Singleton<GameCtrl>.Instance.UpdateCoin(coinCount);
            Hide();
        });
    }

    public void Show(int _coinCount)
    {
        coinCount = _coinCount;
        coinCountText.text = string.Format("+{0}", coinCount);
        base.Show();
    }

}
