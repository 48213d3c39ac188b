using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// One card of a gacha result: the item drawn, and a tag saying what it brings (a new hero, a
/// summon, a star up or a full hero); a duplicate hero is drawn as the soul gems it becomes.
/// state follows the card's reveal ("ShowItem" while its hero is shown big, then "HideAnimation").
/// </summary>
public class GachaResultSItem : MonoBehaviour
{
    public enum TagType
    {
        None,
        New,
        Summon,
        StarUp,
        FullHero
    }

    public ItemObject itemObject;
    public GameObject newTag;
    public GameObject summonTag;
    public GameObject starUpTag;
    public GameObject fullHeroTag;
    public GameObject duplicateMark;

    public int m_Index;
    public string state = string.Empty;

    public void init(ItemDBEntity item)
    {
        SetTag(TagType.None, false);
        setItem(item);
    }

    public void setItem(ItemDBEntity item)
    {
        itemObject.setItem(item);
        itemObject.setDisplayParameter(true, true, true, true);
    }

    public void SetTag(TagType tagType, bool isDuplicate)
    {
        newTag.SetActive(tagType == TagType.New);
        summonTag.SetActive(tagType == TagType.Summon);
        starUpTag.SetActive(tagType == TagType.StarUp);
        fullHeroTag.SetActive(tagType == TagType.FullHero);
        duplicateMark.SetActive(isDuplicate);
    }
}
