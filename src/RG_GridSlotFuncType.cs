/// <summary>
/// Two slot function kinds; Normal_ReSlotFunc is 0 and so is the default.
/// </summary>
public enum RG_GridSlotFuncType
{
	Normal_ReSlotFunc,
	ConvertGem_ReSlotFunc
}
