/*
 * Shows the level grid for one chapter: Show stores the chapter id, hides every cached level item,
 * then UpdateUI reuses or creates one item per level and writes the star total. Items live in
 * itemList and are never destroyed, so the grid grows to the largest chapter seen and smaller
 * chapters leave the extra items hidden. The back button returns to the chapter panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : BasePanelUI
{
    public Button backButton;
    public Button ad2CoinButton;
    public Text starCountText;
    public GameObject levelItemPrefab;
    public Transform gridTsf;
    private int chapterId;
    private List<LevelItem> itemList = new List<LevelItem>();

    public override void Init()
    {
        base.Init();
        // The prefab is only a template for Util.CreateItem; hiding it keeps it out of the grid.
        levelItemPrefab.SetActive(false);
    }

    public override void BtnEvent()
    {
        base.BtnEvent();
        backButton.onClick.AddListener(BackButtonClick);
        ad2CoinButton.onClick.AddListener(() =>
        {
            Singleton<GameCtrl>.Instance.Ads2Coin();
        });
    }

    public void Show(int cId)
    {
        chapterId = cId;
        // Hiding first matters when the new chapter is shorter: after a 20-level chapter, showing
        // a 15-level one reactivates items 0 to 14 and leaves 15 to 19 hidden.
        HideAllItem();
        UpdateUI();
        Show();
    }

    // 将所有item都隐藏。
    private void HideAllItem()
    {
        if (itemList != null && itemList.Count > 0)
        {
            for (int i = itemList.Count, j = 0; j < i; j++)
            {
                itemList[j].gameObject.SetActive(false);
            }
        }
    }

    // 根据章节信息配置显示所有关卡。
    private void UpdateUI()
    {
        int levelCount = Singleton<GameCtrl>.Instance.GetChapterDataBaseById(chapterId).levelCount;
        for (int i = levelCount, j = 0; j < i; j++)
        {
            LevelItem item = null;
            if (j < itemList.Count)
            {
                item = itemList[j];
            }
            else//新建
            {
                item = CreateLevelItem();
            }

            item.gameObject.SetActive(true);
            item.Init(chapterId, j);
        }
        starCountText.text = string.Format(@"{0}/{1}", Singleton<GameCtrl>.Instance.GetCurTotalStar(), Singleton<GameCtrl>.Instance.GetTotalStar());
    }

    // 创建一个关卡item。
    private LevelItem CreateLevelItem()
    {
        var levelItem = Util.CreateItem<LevelItem>(levelItemPrefab, gridTsf);
        itemList.Add(levelItem);
        return levelItem;
    }

    // 返回章节选择界面。
    private void BackButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio("click");
        Singleton<GameCtrl>.Instance.chapterUI.Show();
        Hide();
    }

    private void RateButtonClick()
    {
    }
}
