/// <summary>
/// Five record kinds valued 0 to 4; FeverCount is first and so is the default.
/// </summary>
public enum StarRecordType
{
    FeverCount,
    SingleChainClearGems,
    ChainCombo,
    FeverGemClear,
    ChainCount
}
