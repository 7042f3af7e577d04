/*
 * One tile in a chapter's level grid: Init works out whether the level is unlocked and shows a
 * one-based label, the lock overlay, the icon and the stored star count, and a click on an
 * unlocked tile starts the level and swaps the level panel for the play panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{

    public Button itemButton;

    public Text idText;
    public Image iconImage;
    public GameObject lockObj;
    public GameObject[] stars;

    int chapterId;
    int levelId;
    bool isOpen;

    // Use this for initialization
    void Start()
    {
        itemButton.onClick.AddListener(ItemButtonClick);
    }


    public void Init(int cId, int lId)
    {
        chapterId = cId;
        levelId = lId;
        isOpen = Singleton<GameCtrl>.Instance.IsLevelOpen(cId, lId);
        // Ids are zero-based internally but shown one-based, e.g. chapter 0 level 4 reads 1-5.
        idText.text = string.Format("{0}-{1}",(chapterId + 1), (levelId + 1));
        lockObj.SetActive(!isOpen);
        iconImage.sprite = Resources.Load<Sprite>(string.Format("LevelIcon/{0}_{1}", cId, lId));
        ChapterArchive tempArchive= Singleton<GameCtrl>.Instance.GetChapterArchiveByID(cId);
        UpdateStars(tempArchive.GetLevelScore(lId));
    }



    void ItemButtonClick()
    {
        Singleton<SoundManager>.Instance.PlayAudio(UConst.AUDIO_CLICK, false, 1f);
        if (isOpen)
        {
            Debug.Log("开始游戏");
            // StartLevel runs before PlayUI is shown, so the level and the ids are already set
            // when the play panel appears.
            Singleton<GameCtrl>.Instance.StartLevel(chapterId, levelId);
            Singleton<GameCtrl>.Instance.playUI.Show();
            Singleton<GameCtrl>.Instance.levelUI.Hide();
        }
    }


    void UpdateStars(int star)
    {
        // Star k is lit when k < score; e.g. a score of 2 with three stars lights the first two,
        // and a score above the star count lights them all.
        for (int i = stars.Length, k = 0; k < i; k++)
        {
            if (k < star)
            {
                stars[k].SetActive(true);
            }
            else
            {
                stars[k].SetActive(false);
            }
        }
    }
    

}
