/*
 * Handles the pause panel's buttons, each of which plays a click and then resumes, restarts or
 * leaves the current level through GameCtrl and PlayUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : BasePanelUI
{
    public Button contionueButton;
    public Button replayButton;
    public Button homeButton;
    public Button rateButton;

    public override void BtnEvent()
    {
        base.BtnEvent();
        // Resuming restarts the star countdown, which PlayUI cancelled when pause opened;
        // UpdateOneStarTime shows the current value, then reschedules unless it has run out.
        contionueButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Hide();
            Singleton<GameCtrl>.Instance.playUI.UpdateOneStarTime();
        });

        replayButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Singleton<GameCtrl>.Instance.ReplayLevel();
            // PlayUI.Show resets the star countdown and refills three stars for the fresh attempt.
            Singleton<GameCtrl>.Instance.playUI.Show();
            Hide();
        });

        homeButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Singleton<GameCtrl>.Instance.ClearCurLevel();
            Singleton<GameCtrl>.Instance.mainUI.Show();
            Singleton<GameCtrl>.Instance.ShowUISkyObject(true);
            // Hiding PlayUI also cancels its pending countdown call.
            Singleton<GameCtrl>.Instance.playUI.Hide();
            Hide();
        });

        rateButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Singleton<Main>.Instance.OpenCurGameOnMarket();
        });

        // Drops any close handlers already attached, including any added by base.BtnEvent, so
        // closing acts exactly like the continue button.
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio("click");
            Hide();
            Singleton<GameCtrl>.Instance.playUI.UpdateOneStarTime();
        });
    }
}
