/// <summary>
/// The values start at 1, so the default 0 matches neither Gift nor Others.
/// </summary>
public enum XOP_PopupType
{
    Gift = 1,

    Others = 2
}
