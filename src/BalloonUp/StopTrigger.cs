/*
 * The goal trigger. When a collider named "balloon" enters, it freezes that body's rotation, turns
 * this trigger off a second later, and on Android shows the main UI. Pressing N in Update jumps
 * straight to the next level.
 */
using UnityEngine;
using DG.Tweening;
namespace BalloonUp
{
    public class StopTrigger : MonoBehaviour
    {
        Collider2D c2d;
        // Start is called before the first frame update
        void Start()
        {
            c2d = GetComponent<Collider2D>();
        }

        // Update is called once per frame
        void Update()
        {
            if(Input.GetKeyDown (KeyCode.N))
            {
                NextLevel();
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.name =="balloon")
            {
                // Assigning constraints replaces any earlier ones with rotation-freeze only.
                collider.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                
                // Invoke finds the method by its name string, so renaming HideCoillder would break
                // this without a compile error.
                Invoke("HideCoillder", 1);
                if(Application.platform == RuntimePlatform.Android)
                {
                    Singleton<GameCtrl>.Instance.mainUI.IsShow();
                }

            }
        }

        void HideCoillder()
        {
            c2d.enabled = false;
        }

        void NextLevel()
        {
            // When levelId+1 reaches the chapter's levelCount, play moves to level 0 of the next
            // chapter if that chapter exists, and otherwise nothing happens. With 10 levels, level
            // 9 leads to the next chapter and level 3 to level 4.
            if (Singleton<GameCtrl>.Instance.levelId + 1 >= Singleton<GameCtrl>.Instance.GetChapterDataBaseById(Singleton<GameCtrl>.Instance.chapterId).levelCount)
            {
                if (Singleton<GameCtrl>.Instance.GetChapterDataBaseById(Singleton<GameCtrl>.Instance.chapterId + 1) != null)
                {
                    Singleton<GameCtrl>.Instance.StartLevel(Singleton<GameCtrl>.Instance.chapterId + 1, 0);
                }
            }
            else
            {
                Singleton<GameCtrl>.Instance.StartLevel(Singleton<GameCtrl>.Instance.chapterId, Singleton<GameCtrl>.Instance.levelId + 1);
            }

        }
    }
}
