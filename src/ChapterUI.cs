/*
 * Chapter selection panel. Showing it refreshes the list: one ChapterItem per entry in
 * GameCtrl.chapterDBList, reusing items already created from a hidden template prefab and creating
 * more only when needed, then updating the overall earned/possible star label. Its buttons return
 * to the main panel, play a click, or start the ad-for-coins reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChapterUI : BasePanelUI
{

    public Button backButton;
    public Button rateButton;
    public Transform gridTsf;
    public Text starCountText;

    public GameObject chapterItemPrefab;//章节预制体
    List<ChapterItem> itemList = new List<ChapterItem>();

    public Button ad2CoinButton;

    public override void Init()
    {
        base.Init();
        // The prefab in the scene serves as a template and is hidden so it never appears as an
        // entry itself.
        chapterItemPrefab.SetActive(false);
    }
    public override void BtnEvent()
    {
        base.BtnEvent();
        backButton.onClick.AddListener(OnBackButtonClick);
        rateButton.onClick.AddListener(OnRateButtonClick);
        ad2CoinButton.onClick.AddListener(() => { Singleton<GameCtrl>.Instance.Ads2Coin(); });
    }

    void OnBackButtonClick()
    {
        Singleton<GameCtrl>.Instance.mainUI.Show();
        Singleton<SoundManager>.Instance.PlayAudio(UConst.AUDIO_CLICK, false, 1f);
        Hide();
    }


    void OnRateButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio(UConst.AUDIO_CLICK, false, 1f);
    }
    public override void Show()
    {
        base.Show();
        UpdateUI();
    }

    /// <summary>
    /// 更新ui
    /// </summary>
    void UpdateUI()
    {
        int itemCount = Singleton<GameCtrl>.Instance.chapterDBList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            ChapterItem tempItem = null;
            // Items are pooled by index: with 5 chapters and 3 existing items, items 0 to 2 are
            // reinitialised and 2 new ones are created. Items beyond the chapter count are left as
            // they are.
            if (i < itemList.Count)
            {
                tempItem = itemList[i];
            }
            else
            {
                tempItem = CreateChapterItem();
            }
            // The loop index is used as the chapter id, which relies on chapter ids matching their
            // list positions 0 to n-1.
            tempItem.Init(i);
        }
        starCountText.text = string.Format("{0}/{1}", Singleton<GameCtrl>.Instance.GetCurTotalStar(), Singleton<GameCtrl>.Instance.GetTotalStar());
    }

    ChapterItem CreateChapterItem()
    {
        var temp = Util.CreateItem<ChapterItem>(chapterItemPrefab, gridTsf);
        // Tracked so later Show calls reuse it instead of instantiating again.
        itemList.Add(temp);
        return temp;
    }
}
