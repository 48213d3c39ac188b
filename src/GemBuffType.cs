/// <summary>
/// What a gem buff does to the board; one value per GemBuff_* class.
/// </summary>
public enum GemBuffType
{
	Fog_All,
	Fog_Alter,
	Fog_Down,
	Fog_Left,
	Fog_Random,
	Fog_Right,
	Fog_Up,
	Block_Clearable,
	Block_Unclearable,
	ChangeDirection_Bottom,
	Confusion_Colored,
	Confusion_NoColored,
	DestroyGem_Ultimate,
	DestroyGem_Normal,
	DestroyGem_Up,
	DestroyGem_Down,
	DestroyGem_Random,
	DestroyGem_All,
	DestroyGem_RandomColor
}
