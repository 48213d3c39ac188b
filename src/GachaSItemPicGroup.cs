/*
 * Serializable groups of four sprites for gacha visuals, keyed by hero rarity in one class and by
 * integer item rank in the other.
 */
using System;
using UnityEngine;
using Dorvimex.Game.Utilities;

[Serializable]
public class GachaSItemPicGroupByHero
{
    public HeroRarity rarity;

    public Sprite backPic;
    public Sprite flyLight;
    public Sprite lightRing;
    public Sprite lightCube;
}



[Serializable]
public class GachaSItemPicGroupByItem
{
    public int itemRank;
    public Sprite backPic;
    public Sprite flyLight;
    public Sprite lightRing;
    public Sprite lightCube;
}
