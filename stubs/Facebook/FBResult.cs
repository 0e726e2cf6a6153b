// Stand-in for the Facebook SDK's FBResult: a call's answer text or its error.
public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}
