/*
 * Share builds a Twitter tweet-intent URL with the text URL-escaped and opens it through
 * Application.OpenURL.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class UniTwitter : MonoBehaviour {
	
	[DllImport("__Internal", EntryPoint = "uniTwitterShare")]
	extern private static void uniTwitterShare(string text);

	public static void Share(string text)
	{
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
	}
}
