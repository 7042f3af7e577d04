/*
 * Offers a pending coin reward either at face value or tripled after a reward video; Show stores
 * the amount and passes the caller's callback on to the base panel.
 */
using UnityEngine;
using UnityEngine.UI;

// 视屏三倍奖励。
public class TripleRewardCoinUI : BasePanelUI
{
    public Text coinCountText;
    public Button tripleRewardBtn;
    public Button backBtn;
    private int coinCount;
    // 绑定按键时间回调。
    public override void BtnEvent()
    {
        base.BtnEvent();
        tripleRewardBtn.onClick.AddListener(() =>
        {
            Singleton<GameCtrl>.Instance.ShowRewardVideo(() =>
            {
                // Granted only inside the video callback: 120 pending coins become 360.
                Singleton<GameCtrl>.Instance.UpdateCoin(coinCount * 3);
                Hide();
            });
        });
        backBtn.onClick.AddListener(() =>
        {
            Singleton<GameCtrl>.Instance.UpdateCoin(coinCount);
            Hide();
        });
    }

    public void Show(int _coinCount ,BtnEventCallBack callBack)
    {
        coinCount = _coinCount;
        coinCountText.text = string.Format(@"+{0}", coinCount);
        Show(callBack);
    }
}
