/*
 * Panel announcing a newly obtained skin: Show stores the skin and previews it on the UI hero, the
 * wear button saves it as the current skin, and every hide refreshes the skin panel so changes in
 * ownership and selection appear there.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得皮肤
/// </summary>
public class GetSkinUI : BasePanelUI
{
    public UIHero uiHero;//英雄该皮肤的ui

    public Button wearButton;
    public Button backButton;
    SkinData skinData;
    public void Show(SkinData sd)
    {
        skinData = sd;
        uiHero.UpdateUIHero(sd);
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        // The refresh runs on both the wear and the back path, since both end in Hide.
        Singleton<GameCtrl>.Instance.skinUI.UpdateUI();
    }

    public override void BtnEvent()
    {
        base.BtnEvent();
        wearButton.onClick.AddListener(WearButtonClick);
        backButton.onClick.AddListener(BackButtonClick);
    }


    void WearButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio(UConst.AUDIO_CLICK, false, 1f);
        Singleton<GameCtrl>.Instance.UpdateSkin(skinData.skinId);
        Hide();
    }

    void BackButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio(UConst.AUDIO_CLICK, false, 1f);
        Hide();
    }


}
