/// <summary>
/// The two kinds of deferred action: Publish and Remove.
/// </summary>
public enum DeferredActions
{
	Publish,
	Remove
}
