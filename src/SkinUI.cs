/*
 * Lists every skin as a reusable SkinItem in a grid. SkinUI.UpdateUI walks GameCtrl's skin list,
 * reuses or creates one item per entry and calls Init, which reads ownership, the worn skin and
 * the unlock progress and builds the matching description. Clicking an item equips it when owned,
 * or buys or unlocks it when its conditions were met at the last Init. Equipping re-runs UpdateUI,
 * so every item's worn label is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    public Button btn;
    public UIHero uiHero;
    public GameObject priceRoot;
    public Text priceText;

    public Text getDescText;
    public Text barGetDescText;

    public GameObject videoProgressRoot;
    public Image videoBar;
    public Text videoProgressText;

    public GameObject levelCountProgressRoot;
    public Image levelCountBar;
    public Text levelCountProgressText;

    private SkinData skinData;
    private bool isGet;//是否已获得。
    private bool isWear;//是否已穿戴。
    private bool isCanBuy;//是否可购买
    private bool isVideoCanGet;//视频数量是否可获取。
    private bool isPassLevelCountCanGet;//通关关卡数是否可获取。

    private void Start()
    {
        // The flags were computed at the last Init, so a click acts on state as it was when the
        // list was refreshed.
        btn.onClick.AddListener(() =>
        {
            if (isGet)
            {
                Singleton<GameCtrl>.Instance.UpdateSkin(skinData.skinId);//当前皮肤Id
                // Rebuilds all items so the worn label moves to the newly equipped skin.
                Singleton<GameCtrl>.Instance.skinUI.UpdateUI(); //更新皮肤Icon
            }
            else
            {
                if (isCanBuy)//金币皮肤。
                {
                    // The price is subtracted before the skin is granted; isCanBuy was only set
                    // when the price was at most the coin count.
                    Singleton<GameCtrl>.Instance.UpdateCoin(-skinData.price);
                    Singleton<GameCtrl>.Instance.GetSkin(skinData.skinId);
                    Singleton<GameCtrl>.Instance.getSkinUI.Show(skinData); //Get UI
                }
                else if (isVideoCanGet || isPassLevelCountCanGet)
                {
                    // Video and level-count skins unlock for free once their progress met the
                    // requirement.
                    Singleton<GameCtrl>.Instance.GetSkin(skinData.skinId);
                    Singleton<GameCtrl>.Instance.getSkinUI.Show(skinData);//Get UI
                }
            }
        });
    }

    public void Init(SkinData sd)
    {
        // isGet starts false, and a skin missing from getSkinDic leaves it false because
        // TryGetValue writes the default on failure.
        isGet = false;
        isWear = false;
        isCanBuy = false;
        skinData = sd;
        uiHero.UpdateUIHero(skinData);

        //是否已获得
        Singleton<GameCtrl>.Instance.getSkinDic.TryGetValue(skinData.skinId, out isGet);
        //是否已装备
        isWear = skinData.skinId == Singleton<GameCtrl>.Instance.curSkinId;
        //更新描述
        UpdateDesc();
    }

    private void UpdateDesc()
    {
        // Items are reused across Init calls, so the previous skin's price, bars and texts are
        // cleared first.
        HideAllDesc();
        if (isGet)//获取。
        {
            if (isWear)//装备。
            {
                getDescText.text = @"已穿戴";
            }
            else//未装备。
            {
                getDescText.text = @"已获得";
            }
        }
        else//未获取。
        {
            if (skinData.getType == SkinGetType.Coin)//金币购买。
            {
                priceRoot.SetActive(true);
                priceText.text = skinData.price.ToString();
                // Affordability is judged against the coin count at this moment; black marks a
                // price that can be paid, red one that cannot.
                if (skinData.price <= Singleton<GameCtrl>.Instance.coin)
                {
                    isCanBuy = true;
                    priceText.color = Color.black;
                }
                else
                {
                    isCanBuy = false;
                    priceText.color = Color.red;
                }
            }
            else if (skinData.getType == SkinGetType.DailyReward)//每日奖励。
            {
                getDescText.text = @"每日奖励获得";
            }
            else if (skinData.getType == SkinGetType.ContinueLogin)//新手额外奖励（可能不用）
            {
            }
            else if (skinData.getType == SkinGetType.Level)//关卡奖励。
            {
                getDescText.text = string.Format(@"完成关卡{0}获得", skinData.level);
            }
            else if (skinData.getType == SkinGetType.LevelCount)//通关关卡数。
            {
                levelCountProgressRoot.SetActive(true);
                barGetDescText.text = string.Format(@"通关{0}个关卡后获得", skinData.levelCount);
                int curLevelCount = Singleton<GameCtrl>.Instance.GetPassLevelCount();
                isPassLevelCountCanGet = (curLevelCount >= skinData.levelCount);
                // The bar is progress over the requirement: 3 of 10 levels gives 0.3; values above
                // the requirement exceed 1, which Image clamps to 1.
                levelCountBar.fillAmount = (curLevelCount * 1.0f) / (skinData.levelCount * 1.0f);
                levelCountProgressText.text = string.Format(@"{0}/{1}", curLevelCount, skinData.levelCount);
            }
            else if (skinData.getType == SkinGetType.Video)//看视频。
            {
                videoProgressRoot.SetActive(true);
                barGetDescText.text = @"观看视频获得";
                // Video progress compares GameCtrl's running video count against the skin's
                // required count.
                int curVideoCount = Singleton<GameCtrl>.Instance.videoCount;
                isVideoCanGet = curVideoCount >= skinData.videoCount;
                videoBar.fillAmount = (curVideoCount * 1.0f) / (skinData.videoCount * 1.0f);
                videoProgressText.text = string.Format(@"{0}/{1}", curVideoCount, skinData.videoCount);
            }
            else if (skinData.getType == SkinGetType.Wheel)//转盘奖励。
            {
                getDescText.text = @"转盘获得";
            }
        }
    }

    // 隐藏所有描述。
    private void HideAllDesc()
    {
        priceRoot.SetActive(false);
        videoProgressRoot.SetActive(false);
        levelCountProgressRoot.SetActive(false);
        getDescText.text = string.Empty;
        barGetDescText.text = string.Empty;
    }
}

public class SkinUI : BasePanelUI
{

    public Button ad2CoinButton;
    public GameObject skinItemPrefab;
    public Transform gridTsf;
    public Text coinCountText;

    /// <summary>
    /// Items are kept and reused across shows; none are destroyed here.
    /// </summary>
    private List<SkinItem> itemList = new List<SkinItem>();//每一个都是一个皮肤。

    // 绑定按键时间回调。
    public override void BtnEvent()
    {
        base.BtnEvent();
        ad2CoinButton.onClick.AddListener(() =>
        {
            Singleton<GameCtrl>.Instance.Ads2Coin();
            UpdateCoinCountText();
        });

        // The template is hidden so only the instances made from it appear.
        skinItemPrefab.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        UpdateUI();
    }

    // 更新UI
    public void UpdateUI()
    {
        // Items past the end of the skin list are left as they are; each listed item is
        // reactivated and re-initialised.
        for (int i = Singleton<GameCtrl>.Instance.skinDataList.Count, j = 0; j < i; j++)
        {
            SkinItem item = null;
            if (j < itemList.Count)//现有的。
            {
                item = itemList[j];
            }
            else//新建
            {
                item = CreateSkinItem();
            }

            item.gameObject.SetActive(true);
            item.Init(Singleton<GameCtrl>.Instance.skinDataList[j]);
        }
        UpdateCoinCountText();
    }

    // 创建一个皮肤item。
    private SkinItem CreateSkinItem()
    {
        var item = Util.CreateItem<SkinItem>(skinItemPrefab, gridTsf);
        itemList.Add(item);
        return item;
    }

    // 更新Text。
    private void UpdateCoinCountText()
    {
        coinCountText.text = Singleton<GameCtrl>.Instance.coin + "";
    }
}
