/*
 * Runs HTTP GET and POST requests as coroutines on this component with the legacy WWW class and
 * reports back through delegates. Each public Start method only launches the matching coroutine.
 * That coroutine waits for the request to finish and then calls exactly one of its two handlers.
 * The tagged overloads pass the caller's tag through unchanged, so one pair of handlers can tell
 * requests apart.
 */
using System.Collections;
using UnityEngine;

using System.Text;

public class HttpController : MonoBehaviour {
	public delegate void OnCompletionGet(WWW www);
	public delegate void OnCompletionGetWithTag(WWW www,string tag);
	public delegate void OnCompletionPost(WWW www);
	public delegate void OnCompletionPostWithTag(WWW www,string tag);
	public delegate void OnErrorGet(WWW www);
	public delegate void OnErrorGetWithTag(WWW www,string tag);
	public delegate void OnErrorPost(WWW www);
	public delegate void OnErrorPostWithTag(WWW www,string tag);

	/// <summary>
	/// Returns at once, and the handler runs later on the main thread when the coroutine resumes.
	/// The coroutine stops if this component's GameObject is deactivated or destroyed, and then
	/// neither handler runs.
	/// </summary>
	public void StartGet(OnCompletionGet completion, OnErrorGet errorHandler, string url) {
		StartCoroutine(HttpGetCoroutine(completion, errorHandler, url));
	}

	public void StartGet(OnCompletionGetWithTag completion, OnErrorGetWithTag errorHandler, string url, string tag){
		StartCoroutine(HttpGetCoroutine(completion, errorHandler, url, tag));
	}

	public void StartPost(OnCompletionPost completion, OnErrorPost errorHandler, string url, WWWForm form) {
		StartCoroutine(HttpPostCoroutine(completion, errorHandler, url, form));
	}

	public void StartPost(OnCompletionPostWithTag completion, OnErrorPostWithTag errorHandler, string url, WWWForm form, string tag){
		StartCoroutine(HttpPostCoroutine(completion, errorHandler, url, form,tag));
	}
	public void StartPost(OnCompletionPostWithTag completion, OnErrorPostWithTag errorHandler, string url, string str, string tag){
		StartCoroutine(HttpPostCoroutine(completion, errorHandler, url, str,tag));
	}





	private IEnumerator HttpGetCoroutine(OnCompletionGet completion, OnErrorGet errorHandler, string url) {
		
		WWW www = new WWW(url);
		yield return www; 
		// A null error means success. Otherwise the error handler gets the same WWW object and can
		// read its error text.
		if (www.error == null) {
			completion(www);
		} else {
			errorHandler(www);

		}
	}

	private IEnumerator HttpGetCoroutine(OnCompletionGetWithTag completion, OnErrorGetWithTag errorHandler, string url,string tag) {
		
		WWW www = new WWW(url);
		yield return www; 
		if (www.error == null) {
			completion(www,tag);
		} else {
			errorHandler(www,tag);
		}
	}
	private IEnumerator HttpPostCoroutine(OnCompletionPost completion, OnErrorPost errorHandler, string url, WWWForm form) {
		WWW www = new WWW(url, form); 
		yield return www; 
		if (www.error == null) {
			completion(www);
		} else {
			errorHandler(www);
		}
	}

	private IEnumerator HttpPostCoroutine(OnCompletionPostWithTag completion, OnErrorPostWithTag errorHandler, string url, WWWForm form, string tag) {
		WWW www = new WWW(url, form); 
		yield return www; 
		if (www.error == null) {
			completion(www,tag);
		} else {
			errorHandler(www,tag);
		}
	}
	private IEnumerator HttpPostCoroutine(OnCompletionPostWithTag completion, OnErrorPostWithTag errorHandler, string url, string str, string tag) {
		// The string is sent as raw UTF-8 bytes in the request body rather than as form fields.
		byte[] data = Encoding.UTF8.GetBytes(str);
		WWW www = new WWW(url, data); 
		yield return www; 
		if (www.error == null) {
			completion(www,tag);
		} else {
			errorHandler(www,tag);
		}

	}


}
