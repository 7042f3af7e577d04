/*
 * Moves targetObject's local position to endPos and, when haveCallBack is set, chains a move back
 * to starPos, optionally repeating forever. Both tweens are built lazily on first use and kept
 * alive, so later calls restart the same tweens rather than create new ones. Play and PlayForward
 * behave identically. Starting one direction first completes any running tween in the other
 * direction, so two moves never fight over the transform.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class EventTweenPosition : MonoBehaviour {

    public GameObject targetObject;
    public Ease forwardEase = Ease.Linear;
    public Ease backwardEase = Ease.Linear;

    private Tweener tweener1;
    private Tweener tweener2;
    public Vector3 starPos;
    public Vector3 endPos;
    public float forwardTime;
    public float backwardTime;
    public bool haveCallBack = true;

    public bool loop = false;
    public bool playOnStart = false;


    private void Start () {
        if (playOnStart)
        {
            Play();
        }

    }

    /// <summary>
    /// The first call only builds the tween, which DOTween starts by default. Later calls snap a
    /// running return move to starPos and then replay the forward move from its beginning.
    /// </summary>
    public void Play() {
        if (tweener1 == null)
        {
            tweener1 = GetTweener1();
        }
        else {
            if (tweener2 != null && tweener2.IsPlaying())
            {
                tweener2.Complete();
            }
            tweener1.Restart();
        }
       
    }

    public void PlayForward()
    {
        if (tweener1 == null)
        {
            tweener1 = GetTweener1();
        }
        else
        {
            if (tweener2 != null && tweener2.IsPlaying())
            {
                tweener2.Complete();
            }
            tweener1.Restart();
        }

    }

    public void PlayBackward()
    {
        // Finishes an in-flight outward move, even before the first return move exists.
        if (tweener1 != null && tweener1.IsPlaying())
        {
            tweener1.Complete();
        }
        if (tweener2 == null)
        {
            tweener2 = GetTweener2();
        }
        else
        {
            tweener2.Restart();
        }

    }

    private Tweener GetTweener1() {
        // Turning off auto-kill keeps the tween after it finishes so Restart can reuse it. endPos
        // and forwardTime are read only here, so changing them later does not affect an existing
        // tween.
        Tweener t = targetObject.transform.DOLocalMove(endPos, forwardTime).SetAutoKill(false);
        if (haveCallBack)
        {
            t.OnComplete(OnTweener1Complete);
        }
        t.SetEase(forwardEase);
        return t;
    }

    private Tweener GetTweener2()
    {
        Tweener t = targetObject.transform.DOLocalMove(starPos, backwardTime).SetAutoKill(false);

        if (haveCallBack)
        {
            t.OnComplete(OnTweener2Complete);
        }
        t.SetEase(backwardEase);
        return t;
    }

    /// <summary>
    /// Chains the return move, so with haveCallBack set every forward run continues back to
    /// starPos.
    /// </summary>
    private void OnTweener1Complete()
    {
        if (tweener2 == null)
        {
            tweener2 = GetTweener2();
        }
        else
        {
            tweener2.Restart();
        }
        Debug.Log("OnTweener1Complete");

    }

    private void OnTweener2Complete()
    {
        Debug.Log("OnTweener2Complete");
        // With both loop and haveCallBack true, the object ping-pongs endlessly, because each
        // finished return calls Play again.
        if (loop) {
            Play();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {

        }
        // Pressing P replays the forward move.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Play();
        }
    }
}
