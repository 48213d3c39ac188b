/// <summary>
/// None is 0 and the default; MilkGift is 1 and WeightedGift is 2.
/// </summary>
public enum XOP_DefaultShowType
{
    None = 0,

    MilkGift = 1,

    WeightedGift = 2
}
