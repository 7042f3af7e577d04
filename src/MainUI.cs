/*
 * Drives the home screen: buttons lead to the chapter, skin and setting panels or the store page,
 * and a timed coin reward fills while the panel is open. UpdateTimeCoin reads the shared
 * fullCoinTime from GameCtrl, shows the remaining time, derives the claimable coin count and
 * reschedules itself every second until that time is reached. Claiming pays out directly or, above
 * 100 coins, hands off to the triple reward panel; both paths reset fullCoinTime a full cycle
 * ahead, the second from the callback it passes on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUI : BasePanelUI
{
    public Button playButton;
    public Text showVersionText;
    public Button skinButton;
    public Button settingButton;
    public Button rateButton;

    public UIHero uiHero;
    public HeroShow heroShow;
    public GameObject uiStopTrigger;

    // show coin.
    public Text coinCountText;
    // get time coin.
    public Button timeCoinButton;
    public Text timeCoinText;
    public Text timeCoinCountText;
    public Text timeCoinGetText;
    /// <summary>
    /// Coins claimable now; set only by UpdateTimeCoin and read by the claim button and the tip
    /// effect.
    /// </summary>
    private int timeCoinCount;
    public GameObject timeCoinTipEffect;

    // 绑定按键时间回调。
    public override void BtnEvent()
    {
        base.BtnEvent();
        playButton.onClick.AddListener(PlayButtonClick);
        skinButton.onClick.AddListener(SkinButtonClick);
        settingButton.onClick.AddListener(SettingButtonClick);
        timeCoinButton.onClick.AddListener(TimeCoinButtonClick);
        rateButton.onClick.AddListener(RateButtonClick);
    }

    private void TestDebug() 
    {
    }

    // play button.
    private void PlayButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<GameCtrl>.Instance.chapterUI.Show();
        Singleton<GameCtrl>.Instance.mainUI.Hide();
    }

    // skin button.
    private void SkinButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        // The callback brings the home screen back when the skin panel is left, since this panel
        // hides itself right after.
        Singleton<GameCtrl>.Instance.skinUI.Show(() =>
        {
            Singleton<GameCtrl>.Instance.mainUI.Show();
        });
        Hide();
    }

    // setting button.
    private void SettingButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<GameCtrl>.Instance.settingUI.Show();
    }

    // time coin button.
    private void TimeCoinButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("coin");
        // Zero coins claims nothing, though the coin sound still plays.
        if (timeCoinCount > 0 && timeCoinCount <= 100)//小于等于上限。
        {
            Singleton<GameCtrl>.Instance.UpdateCoin(timeCoinCount);
            // Setting the full time to now plus one cycle empties the meter; UpdateTimeCoin then
            // sees a full cycle remaining, shows 0 coins and restarts its one-second loop even if
            // it had stopped at the cap.
            Singleton<GameCtrl>.Instance.UpdateFullCoinTime(Singleton<GameCtrl>.Instance.DateTime2SecondTime(System.DateTime.Now) + UConst.VALUE_FULLCOIN_CYCLE_TIME);
            UpdateTimeCoin();
            UpdateCoinCount();
        }
        else if (timeCoinCount > 100)//ad
        {
            // The payout happens in the triple reward panel's own buttons; this callback only
            // resets the cycle and refreshes the labels.
            Singleton<GameCtrl>.Instance.tripleRewardCoinUI.Show(timeCoinCount, () =>
            {
                Singleton<SoundManager>.Instance.PlayAudio("coin");
                Singleton<GameCtrl>.Instance.UpdateFullCoinTime(Singleton<GameCtrl>.Instance.DateTime2SecondTime(System.DateTime.Now) + UConst.VALUE_FULLCOIN_CYCLE_TIME);
                UpdateTimeCoin();
                UpdateCoinCount();
            });
        }
    }

    private void RateButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<Main>.Instance.OpenCurGameOnMarket();
    }

    // 显示UI。
    public override void Show()
    {
        base.Show();
        heroShow.gameObject.SetActive(true);
        heroShow.UpdateHero(Singleton<GameCtrl>.Instance.GetCurSkinData());
        UpdateCoinCount();
        UpdateTimeCoin();
        if (null != uiStopTrigger)
        {
            uiStopTrigger.SetActive(true);
        }

        showVersionText.text = Singleton<Main>.Instance.showVersion;
    }

    // 隐藏UI。
    public override void Hide()
    {
        base.Hide();
        heroShow.gameObject.SetActive(false);
        // Recentres the hero on x and z while keeping its height.
        heroShow.gameObject.transform.localPosition = new Vector3(0, heroShow.gameObject.transform.localPosition.y, 0);
        if (null != uiStopTrigger)
        {
            uiStopTrigger.SetActive(false);
        }
    }

    void Update()
    {
    }

    // 冰冻主角。
    private void FreezeHero()
    {
        heroShow.FreezePosY(true);
    }

    // 更新 Coin 数量。
    private void UpdateCoinCount()
    {
        coinCountText.text = Singleton<GameCtrl>.Instance.coin + "";
    }

    // 更新倒计时显示。
    private void UpdateTimeCoin()
    {
        long curTime = Singleton<GameCtrl>.Instance.DateTime2SecondTime(System.DateTime.Now);
        if (curTime >= Singleton<GameCtrl>.Instance.fullCoinTime)
        {
            timeCoinText.text = "已达上限";
            timeCoinCount = UConst.VALUE_FULLCOIN_CYCLE_TIME / 30;
            timeCoinCountText.text = timeCoinCount.ToString();
            CancelInvoke();
        }
        else
        {
            int remainingSeconds = (int)(Singleton<GameCtrl>.Instance.fullCoinTime - curTime);
            timeCoinText.text = Util.GetStringByTime(remainingSeconds);
            // One coin per 30 elapsed seconds: with 3000 seconds of the cycle passed, the count is
            // 100; the capped case uses the whole cycle.
            timeCoinCount = (UConst.VALUE_FULLCOIN_CYCLE_TIME - remainingSeconds) / 30;
            timeCoinCountText.text = timeCoinCount.ToString();
            Invoke("UpdateTimeCoin", 1);
        }
        timeCoinTipEffect.SetActive(timeCoinCount > 100);
    }
}
