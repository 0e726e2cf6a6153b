/// <summary>
/// Severity levels that DebugUtils.Log maps to Unity's log calls.
/// </summary>
public enum DebugLevel
{
	Debug,
	Warning,
	Error
}
