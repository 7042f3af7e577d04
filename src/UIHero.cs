/*
 * Copies a skin's sprites onto the hero's image parts; both arms share one sprite and both legs
 * share another, while the balloon images are not changed here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHero : MonoBehaviour
{
    // 气球
    public Image balloonR;
    public Image balloonL;
    // 头
    public Image head;
    // 身子
    public Image body;
    // 左手
    public Image armL;
    // 右手
    public Image armR;
    // 左脚
    public Image legL;
    // 右脚
    public Image legR;

    // Update the ui hero.
    public void UpdateUIHero(SkinData sd)
    {
        head.sprite = sd.headSprite;
        body.sprite = sd.bodySprite;
        armL.sprite = sd.armSprite;
        armR.sprite = sd.armSprite;
        legL.sprite = sd.legSprite;
        legR.sprite = sd.legSprite;
    }

    public void UpdateBalloon()
    {

    }
}
