/// <summary>
/// Contiguous explicit values 0 to 12; several come in opposite pairs, such as VIPOver 2 and
/// VIPBelow 3.
/// </summary>
public enum WeightedGiftConditionEnum
{
    AlwaysEnable = 0,

    AlwaysDisable = 1,

    VIPOver = 2,

    VIPBelow = 3,

    PlayerKeyMod = 4,

    MemberKeyMod = 5,

    PeriodBonusContains = 6,

    PeriodBonusNotContains = 7,

    PlayerLevelOver = 8,

    PlayerLevelBelow = 9,

    DateMod = 10,

    WeekDay = 11,

    XopOnly = 12
}
