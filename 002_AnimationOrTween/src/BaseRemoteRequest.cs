/*
 * Base for server calls: Execute fills a form with general params and the subclass's fields, adds
 * a signature key, and queues a post whose reply goes to the subclass's OnComplete.
 */
using UnityEngine;

public abstract class BaseRemoteRequest : IRemoteRequest {

	protected abstract string ServerUrl {get;}
	protected abstract string Controller {get;}
	protected abstract string Method {get;}

	protected BaseRemoteRequest(){

	}

	public virtual void Execute(){
		RequestParams form = new RequestParams();

		PostRequestBuilder.AddGeneralParamsToForm(form, Controller, Method);

		MakeRequest(form);
		
		// Runs after MakeRequest, so it sees the subclass's fields.
		PostRequestBuilder.AddSigKeyToForm(form);

		TaskManager.Instance.AddTask(new WWWRequestTask(ServerUrl, form, OnComplete), 0, null, TaskManager.TimeoutMode.Unscaled);
	}

	protected abstract void MakeRequest(RequestParams form);

	protected abstract void OnComplete(string result);
	
	protected bool CheckResponseIsError(string result, System.Action errorCallback = null){
		// Null, empty, any text containing "error", or text not starting with "{" counts as
		// failure.
		if(string.IsNullOrEmpty(result) || result.Contains("error") || !result.StartsWith("{")){
			Debug.LogWarning("Synchroinisation error: " + result);
			if(errorCallback != null)
				errorCallback();
			
			return true;
		}
		
		return false;
	}
}
