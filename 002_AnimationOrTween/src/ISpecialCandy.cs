/// <summary>
/// Exposes an activated flag and an Activate call told whether a user caused it.
/// </summary>
public interface ISpecialCandy
 {
	bool IsActivated { get; }

    void Activate (bool isUserAction);
}
