/// <summary>
/// Widget contract: show, hide, destroy, and a handler for the back action.
/// </summary>
public interface IWidget
{
	void Show ();

	void Hide ();

	void Destroy ();

	void OnBackAction();
}
