/// <summary>
/// Keys of the metric values sent with an analytics event.
/// </summary>
public enum MetricName
{
	BasicDiamondChange,
	Diamond,
	HeroCost,
	MV,
	UnitPrice,
}
