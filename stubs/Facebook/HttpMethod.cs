// Stand-in for the Facebook SDK's Facebook namespace: the Graph API's HTTP methods and the
// callback types FB takes.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void InitDelegate();

	public delegate void FacebookDelegate(FBResult result);
}
