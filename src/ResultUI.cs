/*
 * Shows the end-of-level panel after a win or loss. Show paces interstitial ads, sets the texts
 * and visible buttons, decides whether the next button leads to the next level, the next chapter
 * or nowhere, and toggles a promo item by store channel. On a win UpdateStars starts one coroutine
 * per earned star plus one for the buttons, so stars pop in one after another and the buttons grow
 * in last. The button handlers hand control back to GameCtrl, PlayUI or LevelUI and hide this
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ResultUI : BasePanelUI
{
    public Text resultText;
    public Text levelIdText;
    public Button replayButton;
    public Button homeButton;
    public Button nextButton;
    public Button rateButton;
    public Text nextButtonText;
    public GameObject[] stars;
    public GameObject starRoot;

    public UIHero uiHero;
    public Transform bottomUITsf;
    public Transform homeBtnTsf;

    private bool isNextChapter;
    private bool isLastLevel;

    /// <summary>
    /// Delay in seconds between consecutive stars; it also scales the wait before the buttons
    /// appear.
    /// </summary>
    private float oneStarTime = 0.5f;

    public SelviLinGameItem selvilinGameItem;
    /// <summary>
    /// Results left to skip before the next interstitial; starts at 0.
    /// </summary>
    private int notShowTimes;



    // 绑定按键时间回调。
    public override void BtnEvent()
    {
        base.BtnEvent();
        replayButton.onClick.AddListener(ReplayButtonClick);
        homeButton.onClick.AddListener(HomeButtonClick);
        nextButton.onClick.AddListener(NextButtonClick);
        rateButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Singleton<Main>.Instance.OpenCurGameOnMarket();
        });
    }

    /// <summary>
    /// Show a result UI, point true or false
    /// </summary>
    /// <param name="result"></param>
    public void Show(bool result)
    {
        // 重置下一章标志。
        isNextChapter = false;
        // From the third level of a chapter on, an ad plays on one result and the next two are
        // skipped: counter 0 shows and sets 2, then 1, then 0, then shows again.
        if (Singleton<GameCtrl>.Instance.levelId > 1)
        {
            if(notShowTimes < 1)
            {
                Singleton<GameCtrl>.Instance.ShowInterstitial();
                notShowTimes = 2;
            }
            else
            {
                notShowTimes--;
            }
        }
        base.Show();
        if (result)
        {
            resultText.text = string.Empty;
            UpdateStars(Singleton<GameCtrl>.Instance.playUI.starCount);
            // Buttons start at zero scale on a win and are grown by ShowButton once the stars
            // finish.
            homeBtnTsf.localScale = Vector3.zero;
            bottomUITsf.localScale = Vector3.zero;
        }
        else
        {
            resultText.text = @"任务失败";
            homeBtnTsf.localScale = Vector3.one;
            bottomUITsf.localScale = Vector3.one;
        }
        starRoot.SetActive(result);
        nextButton.gameObject.SetActive(result);
        Singleton<GameCtrl>.Instance.curLevel.gameObject.SetActive(false);
        levelIdText.text = string.Format(@"{0}-{1}", Singleton<GameCtrl>.Instance.chapterId + 1, Singleton<GameCtrl>.Instance.levelId + 1);
        uiHero.UpdateUIHero(Singleton<GameCtrl>.Instance.GetCurSkinData());


        // 判断该章是否结束，是，判断是否是最后一章！
        if (Singleton<GameCtrl>.Instance.levelId + 1 >= Singleton<GameCtrl>.Instance.GetChapterDataBaseById(Singleton<GameCtrl>.Instance.chapterId).levelCount)
        {
            // Reached only on a chapter's last level, since levelId is zero-based: with 10 levels,
            // levelId 9; a next chapter exists when GetChapterDataBaseById returns non-null.
            if (Singleton<GameCtrl>.Instance.GetChapterDataBaseById(Singleton<GameCtrl>.Instance.chapterId + 1) != null)
            {
                nextButtonText.text = "下一章";
                isNextChapter = true;
            }
            else
            {
                // On a loss the next button is already hidden, so only the win case needs this.
                if (result)
                {
                    nextButton.gameObject.SetActive(false);
                }
                
            }
        }
        else
        {
            nextButtonText.text = "下一关";
        }

        if(Singleton<Main>.Instance.channelType != EChannelType.GooglePlay)
        {
            selvilinGameItem.gameObject.SetActive(true);
            selvilinGameItem.Init(Singleton<Main>.Instance.GetRandomSelviLinGameData());
        }
        else
        {
            selvilinGameItem.gameObject.SetActive(false);
        }
    }

    // 重新开始当前关卡。
    private void ReplayButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<GameCtrl>.Instance.ReplayLevel();
        Singleton<GameCtrl>.Instance.playUI.Show();
        Hide();
    }

    // 返回主界面。
    private void HomeButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<GameCtrl>.Instance.ClearCurLevel();
        Singleton<GameCtrl>.Instance.mainUI.Show();
        Singleton<GameCtrl>.Instance.ShowUISkyObject(true);
        Hide();
    }

    // 去往下一关！
    private void NextButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        if (isNextChapter)
        {
            // Opens level selection for the next chapter rather than starting a level.
            Singleton<GameCtrl>.Instance.levelUI.Show(Singleton<GameCtrl>.Instance.chapterId + 1);
            Singleton<GameCtrl>.Instance.ShowUISkyObject(true);
            Hide();
        }
        else
        {
            // levelId + 1 stays inside the chapter, since the last level of a chapter takes the
            // next-chapter branch or has the button hidden.
            Singleton<GameCtrl>.Instance.StartLevel(Singleton<GameCtrl>.Instance.chapterId, Singleton<GameCtrl>.Instance.levelId + 1);
            Singleton<GameCtrl>.Instance.playUI.Show();
            Hide();
        }
    }


    private void UpdateStars(int star)
    {
        int stasCount = stars.Length;
        for (int i = 0; i < stasCount; i++)
        {
            // Resets every star to zero scale so stars not earned stay invisible and earned ones
            // grow from nothing.
            stars[i].transform.localScale = Vector3.zero;
        }

        for (int i = 0; i < stasCount; i++)
        {
            if (i < star)
            {
                StartCoroutine(ShowStar(stars[i].transform, i * oneStarTime));
            }
        }
        // Three stars give star delays of 0, 0.5 and 1 second and buttons at 1.5; zero stars show
        // the buttons with no wait.
        StartCoroutine(ShowButton(star * oneStarTime));
    }

    private IEnumerator ShowStar(Transform starTsf, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Singleton<SoundManager>.Instance.PlayAudio("BHStar");
        starTsf.DOScale(1, 0.2f);
    }

    private IEnumerator ShowButton(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bottomUITsf.DOScale(1, 0.2f);
        homeBtnTsf.DOScale(1, 0.2f);
    }
}
