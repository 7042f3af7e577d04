/*
 * Scrolls this renderer's main texture horizontally, setting its offset to _Speed times the
 * elapsed game time.
 */
using UnityEngine;

public class bgsky : MonoBehaviour
{
    //滚动速度
    public float _Speed;

    private Material _ScrollMaterial;
    //材质

    void Start()
    {
         _ScrollMaterial = this.GetComponent<Renderer>().material;
    }
    void Update()
    {
         _ScrollMaterial.mainTextureOffset = new Vector2(_Speed * Time.time, 0);
    }
}
