/*
 * One button in the chapter list: Init fills the name, icon, lock overlay and an earned/possible
 * star label from GameCtrl's metadata and archive, and a click opens the level list for that
 * chapter only when it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 章节项
/// </summary>
public class ChapterItem : MonoBehaviour
{

    public Button button;
    public GameObject lockObj;//上锁
    public Image chapterIconImage;//章节图标
    public Text chapterNameText;//章节名
    public Text starCountText;//星星数

    int chapterId;
    bool isOpen;

    public void Init(int id)
    {
        chapterId = id;
        ChapterDataBase tempDataBase = Singleton<GameCtrl>.Instance.GetChapterDataBaseById(chapterId);
        ChapterArchive tempArchive = Singleton<GameCtrl>.Instance.GetChapterArchiveByID(chapterId);
        if (tempDataBase == null)
        {
            Debug.Log("cdb is null " + id);
        }
        chapterNameText.text = tempDataBase.chapterName;
        isOpen = Singleton<GameCtrl>.Instance.IsChapterOpen(chapterId);
        lockObj.SetActive(!isOpen);
        // Icons are loaded from Resources by chapter id, e.g. chapter 2 uses ChapterIcon/ch_2.
        chapterIconImage.sprite = Resources.Load<Sprite>(string.Format("ChapterIcon/ch_{0}", chapterId));
        // The maximum is three stars per level; e.g. a 12-level chapter with seven stars earned
        // shows 7/36.
        starCountText.text = string.Format("{0}/{1}", tempArchive.GetTotalStar(), tempDataBase.levelCount * 3);
    }


    // Use this for initialization
    void Start()
    {
        // The listener is added once in Start, while Init may run many times as the list is
        // refreshed.
        button.onClick.AddListener(OnButtonClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnButtonClick()
    {
        Debug.Log("on chapter item button click");
        Singleton<SoundManager>.Instance.PlayAudio(UConst.AUDIO_CLICK, false, 1f);
        // A locked chapter still plays the click sound but does nothing else.
        if (isOpen)
        {
            Singleton<GameCtrl>.Instance.levelUI.Show(chapterId);
            Singleton<GameCtrl>.Instance.chapterUI.Hide();
        }
    }


}
