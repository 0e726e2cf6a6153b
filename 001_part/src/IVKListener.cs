/// <summary>
/// Callbacks for captcha errors, expired tokens, denied access and authorization, plus a name.
/// </summary>
public interface IVKListener{
	string name { get; }
	void onCaptchaError(string errorMessage);
	void onTokenExpired(string token);
	void onAccessDenied(string errorMessage);
	void onUserAuthorized(string tokenAndUserId);
}
