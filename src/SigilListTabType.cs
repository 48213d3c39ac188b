/// <summary>
/// Tabs are valued 0 to 3 with None at -1, so the default 0 is All.
/// </summary>
public enum SigilListTabType
{
    None = -1,
    All = 0,
    Equiping = 1,
    Others = 2,
    Sell = 3
}
