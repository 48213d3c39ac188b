/// <summary>
/// Explicit values 0 to 7, with None_ReGemFunc at -1, so an unset default of 0 means
/// Normal_ReGemFunc.
/// </summary>
public enum RG_GemFuncType
{
    Normal_ReGemFunc = 0,
    Ultimate_ReGemFunc = 1,
    Rainbow_ReGemFunc = 2,
    ClickRock_ReGemFunc = 3,
    TimeRock_ReGemFunc = 4,
    Fever_ReGemFunc = 5,
    Combine_ReGemFunc = 6,
    SpecialDestroy_ReGemFunc = 7,
    None_ReGemFunc = -1
}
