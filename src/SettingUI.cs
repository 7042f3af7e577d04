/*
 * Lets the player toggle sound effects and music through SoundManager and open a community page;
 * after each toggle UpdateUI re-reads both flags so the icons match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : BasePanelUI
{
    public Button soundButton;
    public Image soundImage;
    public Button musicButton;
    public Image musicImage;

    public Button qqButton;

    // 绑定按键时间回调。
    public override void BtnEvent()
    {
        base.BtnEvent();

        // Replaces any existing close handlers, including any from base.BtnEvent, with one that
        // plays a click and hides.
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Hide();
        });

        soundButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Debug.Log("soundButton");
            // The button flips whatever state SoundManager reports, so the panel keeps no copy of
            // its own.
            if (Singleton<SoundManager>.Instance.SoundOpen)
            {
                Singleton<SoundManager>.Instance.StopSound();
            }
            else
            {
                Singleton<SoundManager>.Instance.ResumeSound();
            }
            UpdateUI();
        });

        musicButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Debug.Log("musicButton");
            if (Singleton<SoundManager>.Instance.MusicOpen)
            {
                Singleton<SoundManager>.Instance.StopMusic();
            }
            else
            {
                Singleton<SoundManager>.Instance.ResumeMusic();
            }
            UpdateUI();
        });

        qqButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Debug.Log("qqButton");
            Application.OpenURL(@"https://community.example/join-group");
        });
    }

    public override void Show()
    {
        base.Show();
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Each image is enabled while its channel is off, so it marks the muted state; Show calls
        // this so the icons are right on opening.
        soundImage.enabled = !Singleton<SoundManager>.Instance.SoundOpen;
        musicImage.enabled = !Singleton<SoundManager>.Instance.MusicOpen;
    }
}
