using UnityEngine;
using DG.Tweening;
public class ankle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Sways from 0 to -30 degrees, back, to 30, back: a four-second cycle repeated endlessly.
        Sequence s = DOTween.Sequence();
        s.Append(gameObject.transform.DORotate(new Vector3(0,0,-30),1.0f).SetEase(Ease.OutFlash));
        s.Append(gameObject.transform.DORotate(new Vector3(0,0,0),1.0f).SetEase(Ease.InFlash));
        s.Append(gameObject.transform.DORotate(new Vector3(0,0,30),1.0f).SetEase(Ease.OutFlash));
        s.Append(gameObject.transform.DORotate(new Vector3(0,0,0),1.0f).SetEase(Ease.InFlash));
        s.Play().SetLoops(-1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
