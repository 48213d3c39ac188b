/// <summary>
/// Ordered states spaced ten apart; BeforeDone is 39, so it sorts directly before Done.
/// </summary>
public enum LoadingUnitState
{
    Start = 0,
    ActionSent = 10,
    OverMinTime = 20,
    OverMaxTime = 30,
    BeforeDone = 39,
    Done = 40,
    Destroy = 50
}
