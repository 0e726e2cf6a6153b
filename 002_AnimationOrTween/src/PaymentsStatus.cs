/// <summary>
/// Payment outcome values, ordinals 0 to 4, with Undefined last.
/// </summary>
public enum PaymentsStatus
{
	Success,
	Fail,
	Duplicate,
	Invalid,
	Undefined
}
