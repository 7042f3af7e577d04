using UnityEngine;
using UnityEngine.UI;

public class PlayUI : BasePanelUI
{
    public Button pauseButton;
    public Button skipButton;

    public Text levelText;
    public Text oneStarText;
    public GameObject[] stars;
    private int oneStarTime;
    /// <summary>
    /// Stars still earned for this run; ResultUI reads it when the level ends.
    /// </summary>
    public int starCount;

    // 绑定按键时间回调。
    public override void BtnEvent()
    {
        base.BtnEvent();
        pauseButton.onClick.AddListener(PauseButtonClick);
        skipButton.onClick.AddListener(SkipButtonClick);
    }

    public override void Show()
    {
        Debug.Log("show plau ui");
        base.Show();
        levelText.text = string.Format(@"{0}-{1}", Singleton<GameCtrl>.Instance.chapterId + 1, Singleton<GameCtrl>.Instance.levelId + 1);
        // Each run starts with 3 stars and a 60-second countdown.
        oneStarTime = UConst.VALUE_ONE_STAR_TIME;
        starCount = 3;
        UpdateOneStarTime();
        UpdateStar(3);
    }

    public override void Hide()
    {
        CancelInvoke();
        base.Hide();
    }

    private void PauseButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<GameCtrl>.Instance.pauseUI.Show();
        // Stops the countdown while paused; PauseUI restarts it on continue or close.
        CancelInvoke();
    }

    private void SkipButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        // 播放视频。
        Singleton<GameCtrl>.Instance.ShowRewardVideo(() =>
        {
            // A skipped level is always scored as one star.
            starCount = 1;
            Singleton<GameCtrl>.Instance.GameResult(true);
        });
    }

    public void UpdateOneStarTime()
    {
        // A countdown that has run out stays at 0 on screen; resuming does not start it again.
        if (oneStarTime < 0)
        {
            return;
        }
        oneStarText.text = oneStarTime.ToString();
        oneStarTime--;
        // The counter counts 60 to 0 once per second and only loses one star when it goes below
        // zero; the loop then stops, so only one star is ever lost this way.
        if (oneStarTime < 0)
        {
            CancelInvoke();
            ReduceStar();
        }
        else
        {
            Invoke("UpdateOneStarTime", 1);
        }
    }

    public void UpdateStar(int star)
    {
        for (int i = stars.Length, j = 0; j < i; j++)
        {
            if (j < star)
            {
                stars[j].SetActive(true);
            }
            else
            {
                stars[j].SetActive(false);
            }
        }
    }

    // 每多少时间减少一星。
    public void ReduceStar()
    {
        // Skipped while the panel is hidden, so no star is lost after the run has ended.
        if (!IsShow())
        {
            return;
        }
        Debug.Log("reduce star");
        starCount--;
        UpdateStar(starCount);
    }
}
