/*
 * Serializable description of one skin, set in the inspector: its name used for ordering, its id,
 * how it is obtained, its requirement values, and the four body-part sprites that HeroShow
 * applies.
 */
using UnityEngine;

[System.Serializable]
public class SkinData
{
    public string desStr;
    public int skinId;
    public SkinGetType getType;
    public int price;
    public int videoCount;
    public int levelCount;
    public int level;
    public Sprite headSprite;
    public Sprite bodySprite;
    public Sprite armSprite;
    public Sprite legSprite;
}
