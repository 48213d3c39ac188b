/*
 * Holds a gacha card's item, its tag type and the item to display.
 */
using Dorvimex.Game.Entity;

public class GachaCardData
{
    public ItemDBEntity itemDBEntity { get; set; }
    public GachaCardSItem.TagType tagtype { get; set; }
    public ItemDBEntity displayItemDBEntity {get;set;}
}
