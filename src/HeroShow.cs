/*
 * Visual rig for the hero: UpdateHero copies a skin's sprites onto the body parts, with both arms
 * sharing one sprite and both legs another, FreezePosY locks or frees vertical motion of the two
 * balloon bodies, and the tap guide is shown only in the first two levels of chapter 0 while the
 * play panel is up.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 英雄displayer
/// </summary>
public class HeroShow : MonoBehaviour
{
    #region sprite
    public SpriteRenderer balloonL;
    public SpriteRenderer balloonR;
    public SpriteRenderer armL;
    public SpriteRenderer armR;
    public SpriteRenderer head;
    public SpriteRenderer body;
    public SpriteRenderer legL;
    public SpriteRenderer legR;

    #endregion sprite

    public Rigidbody2D balloonRigidbodyL;
    public Rigidbody2D balloonRigidbodyR;

    public GameObject tapGuideObj;

    // Use this for initialization
    void Start()
    {
        // The guide state is decided once at start, from the chapter and level ids GameCtrl holds
        // at that moment.
        ShowTapGuide();
    }



    // Update is called once per frame
    void Update()
    {

    }

    #region update ui


    public void UpdateHero(SkinData sd)
    {
        // Balloon sprites are left untouched by a skin change.
        head.sprite = sd.headSprite;
        armL.sprite = sd.armSprite;
        armR.sprite = sd.armSprite;
        body.sprite = sd.bodySprite;
        legL.sprite = sd.legSprite;
        legR.sprite = sd.legSprite;
    }

    public void UpdateBalloon()
    {
    }
    #endregion
    /// <summary>
    /// 冻结气球Y方向速度
    /// </summary>
    /// <param name="freeze"></param>
    public void FreezePosY(bool freeze)
    {
        // Freezing replaces all constraints with Y only, and unfreezing clears every constraint,
        // so any other constraint set on these bodies is lost.
        if (freeze)
        {
            balloonRigidbodyL.constraints = RigidbodyConstraints2D.FreezePositionY;
            balloonRigidbodyR.constraints = RigidbodyConstraints2D.FreezePositionY;
        }
        else
        {
            balloonRigidbodyL.constraints = RigidbodyConstraints2D.None;
            balloonRigidbodyR.constraints = RigidbodyConstraints2D.None;
        }

    }

    /// <summary>
    /// 显示引导
    /// </summary>
    public void ShowTapGuide()
    {
        if (Singleton<GameCtrl>.Instance.playUI.IsShow())
        {
            // Shown only for levels 0 and 1 of chapter 0; e.g. level 2 of chapter 0 or any level
            // of chapter 1 hides it. When the play panel is not showing, the guide is left as it
            // is.
            if (Singleton<GameCtrl>.Instance.chapterId != 0 || Singleton<GameCtrl>.Instance.levelId >= 2)
            {
                tapGuideObj.SetActive(false);
            }
            else
            {
                tapGuideObj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 隐藏引导
    /// </summary>
    public void HideTapGuide()
    {
        tapGuideObj.SetActive(false);
    }

}
