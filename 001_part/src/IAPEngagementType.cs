/// <summary>
/// Names four engagement kinds; NONE comes first, so it is the default value.
/// </summary>
public enum IAPEngagementType
{
	NONE,
	OVERLAY,
	END_CARD,
	AUTOMATIC
}
