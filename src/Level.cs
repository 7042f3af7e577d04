/*
 * Level prefab root; Init spawns the hero prefab as its child at the marker's position, scaled to
 * 0.66, with the currently worn skin applied.
 */
using UnityEngine;
public class Level : MonoBehaviour
{
    public Transform heroPosTsf;

    public void Init()
    {
         //show hero
        GameObject heroObj = Instantiate(Resources.Load("Level/newHero")) as GameObject;
        heroObj.transform.parent = transform;
        heroObj.transform.localScale = Vector3.one * .66f;
        // The marker's local position is copied, which matches its place only when the marker is a
        // direct child of this level.
        heroObj.transform.localPosition = heroPosTsf.localPosition;
        heroObj.GetComponent<HeroShow>().UpdateHero(Singleton<GameCtrl>.Instance.GetCurSkinData());
        heroObj.SetActive(true);
    }
}
