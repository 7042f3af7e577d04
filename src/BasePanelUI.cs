using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板基类。面板在场景里默认隐藏，第一次显示时唤醒，Init 和 BtnEvent 各执行一次。
/// </summary>
public class BasePanelUI : MonoBehaviour
{
    public Button closeBtn;

    public delegate void BtnEventCallBack();
    // 面板下次隐藏时执行一次的回调。
    private BtnEventCallBack hideCallBack;

    protected virtual void Awake()
    {
        Init();
        BtnEvent();
    }

    // 初始化。
    public virtual void Init()
    {
    }

    // 绑定按键时间回调。
    public virtual void BtnEvent()
    {
        if (null != closeBtn)
        {
            closeBtn.onClick.AddListener(Hide);
        }
    }

    // 显示UI。
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the panel; the callback runs once when the panel next hides.
    /// </summary>
    public virtual void Show(BtnEventCallBack callBack)
    {
        hideCallBack = callBack;
        Show();
    }

    // 隐藏UI。
    public virtual void Hide()
    {
        gameObject.SetActive(false);
        if (null != hideCallBack)
        {
            // Cleared before the call, so the callback may show this panel again with a new one.
            BtnEventCallBack temp = hideCallBack;
            hideCallBack = null;
            temp();
        }
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }
}
