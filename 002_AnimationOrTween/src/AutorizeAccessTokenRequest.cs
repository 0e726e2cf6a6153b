/*
 * Posts a token and user id to the token-check URL through the task manager, then parses the JSON
 * reply and passes either the auth key or an error message to the caller's callbacks. Execute
 * queues the request, and OnComplete handles the response text.
 */
using UnityEngine;
using System.Collections;
using System;

public class AutorizeAccessTokenRequest : IRemoteRequest {
   Action<string> _onSuccess;
   Action<string> _onError;
   WWWForm _form;

	public AutorizeAccessTokenRequest(string token, string userId, Action<string> onSuccess, Action<string> onError){
		_onSuccess = onSuccess;
		_onError = onError;

		_form = new WWWForm();
		_form.AddField("token", token);
		_form.AddField("user_id", userId);

	}


	public void Execute(){
		TaskManager.Instance.AddTask(new WWWRequestTask(RemoteSettings.CheckTockenURL, _form, OnComplete), 0, null, TaskManager.TimeoutMode.Unscaled);
	}

	void OnComplete(string result){

		DebugUtils.Log("Autorize token server response: " + result , DebugLevel.Debug);
		// A reply counts as failed if the helper flags it or it lacks the authkey text. This check
		// runs before any JSON parsing.
		if (RequestHelper.IsErrorResponse(result) || !result.Contains("authkey")) {
			if (_onError != null)
				_onError("Autorize token error: " + RequestHelper.GetResponseErrorCode(result) + " \n\n Response: " + result);
		} else {
			try{
				Hashtable ht = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
				// A missing key or a non-numeric value throws here and is reported by the catch
				// below.
				int success = int.Parse(ht["success"].ToString());
				
				if(success > 0){
					if (_onSuccess != null)
						_onSuccess(ht["authkey"].ToString());
				}else{
					if (_onError != null)
						_onError("Autorize token error: success = false \n\n Response: " + result);
				}
				
			}catch(Exception e){
				if (_onError != null)
					_onError("Autorize token exception: " + e + " \n\n Response: " + result);
			}
		}
	}
}
