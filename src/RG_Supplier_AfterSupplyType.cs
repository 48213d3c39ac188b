/// <summary>
/// Two after-supply rules: AlwaysSetToZero, which is 0 and the default, or SetToExactly, which is
/// 1.
/// </summary>
public enum RG_Supplier_AfterSupplyType
{
	AlwaysSetToZero,
	SetToExactly
}
