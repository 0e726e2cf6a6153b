/// <summary>
/// A request object whose work runs through a single Execute call.
/// </summary>
public interface IRemoteRequest 
{
	void Execute ();
}
