 /// <summary>
 /// Holds three permission names as constant strings, each with spaces between the words.
 /// </summary>
 public static class OKPermissions
{
	public const string VALUABLE_ACCESS = "VALUABLE ACCESS";
	public const string SET_STATUS = "SET STATUS";
	public const string PHOTO_CONTENT = "PHOTO CONTENT";
}
