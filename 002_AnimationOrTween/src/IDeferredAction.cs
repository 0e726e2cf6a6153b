/// <summary>
/// Reports which DeferredActions value an action stands for.
/// </summary>
public interface IDeferredAction
{
	DeferredActions ActionType ();
}
