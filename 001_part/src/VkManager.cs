/*
 * Keeps one persistent instance that turns listener callbacks into static events and posts API
 * requests. SendRequest builds a form from key=value entries and posts it to ApiUrl plus the
 * method. The request ID comes back with either the response body or the error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class VkManager : MonoBehaviour, IVKListener {

	public static VkManager I { get; private set; }

	public static event System.Action<string, string> loginSucceededEvent;
	public static event System.Action<string> loginFailedEvent;
	public static event System.Action<string> tokenExpiredEvent;
	public static event System.Action<string, string> requestSucceededEvent;
	public static event System.Action<string, string> requestFailedEvent;

	/// <summary>
	/// The VK API's address, a setting the host and the tests point at the stand-in server.
	/// </summary>
	public string ApiUrl = "https://api.vkontakte.ru/method/";

	void Awake() {
		// A later copy destroys its own object before touching I, so the first instance stays
		// shared.
		if (I != null && I != this) {
			Destroy(gameObject);
			return;
		}
		I = this;
		DontDestroyOnLoad(gameObject);
	}

	public void onTokenExpired(string token){
		Debug.LogError("VK Token " + token + " is expired");
		// Copying the event into a local before the null check means a handler removed in between
		// can't cause a null call.
		var handler = tokenExpiredEvent;
		if (handler != null)
			handler(token);
	}

	public void onCaptchaError(string errorMessage){
		Debug.LogError("VK Error: " + errorMessage);
	}

	public void onAccessDenied(string errorMessage){
		Debug.LogError("VK Access Denied: " + errorMessage);
		var handler = loginFailedEvent;
		if (handler != null)
			handler(errorMessage);
	}

	public void onUserAuthorized(string tokenAndUserId){
		// This expects "token,userId". For "abc,42", token is "abc" and userId is "42". With no
		// comma, userId is null.
		string[] datas = tokenAndUserId.Split(',');
		string token = datas.Length >= 1 ? datas [0] : null;
		string userId = datas.Length >= 2 ? datas [1] : null;
		var handler = loginSucceededEvent;
		if (handler != null)
			handler(token, userId);
	}

	public void SendRequest (List<string> reqParams, string requestID = ""){
		StartCoroutine (SendRequestC (reqParams, requestID));		
	}

	private IEnumerator SendRequestC (List<string> reqParams, string requestID)
	{
		WWWForm frm = new WWWForm ();
		string method = string.Empty;
		string[] pars;
		// Each entry must be "key=value"; an entry without '=' throws on pars[1]. Only the first
		// '=' splits, so a value may hold more. The "method" entry picks the endpoint instead of
		// becoming a field.
		reqParams.ForEach (p => {
			pars = p.Split (new[] { '=' }, 2);
			if(pars[0] != "method"){
				frm.AddField(pars[0], pars[1]);
			} else {
				method = pars[1];
			}
		});
		// With no "method" entry, the post goes to ApiUrl itself.
		WWW apiReq = new WWW (ApiUrl + method, frm);
		yield return apiReq;
		if(!string.IsNullOrEmpty(apiReq.error)){
			var handler = requestFailedEvent;
			if (handler != null)
				handler(requestID, apiReq.error);
		}else{
			var handler = requestSucceededEvent;
			// The response is logged only when a success handler is subscribed.
			if (handler != null) {
				handler(requestID, apiReq.text);
				Debug.Log("[VK] " + apiReq.text);
			}
		}
	}

	string IVKListener.name {
		get {
			return this.name;
		}
	}
}

/// <summary>
/// The explicit values fix each kind's integer, from video 0 to url 4.
/// </summary>
public enum AttachmentType{
	video = 0,
	audio = 1,
	photo = 2,
	doc = 3,
	url = 4
}
