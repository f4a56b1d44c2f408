// Stand-in for the Windows app page (XAML) that hosts the game and shows Facebook's login and web dialogs for FBWin:
// a login answers at once with a token and its expiry (with no network, as a failed login does: an error), a request
// dialog with the request and its recipients, a share (feed) dialog with the new post. It prints what it is asked. The
// answer is the address the dialog ends on.
using System;
using UnityEngine;

public class XAMLCall : MonoBehaviour
{
	const string dialogDone = "https://www.facebook.com/connect/login_success.html";
	const string accessToken = "stand-in-access-token";
	const int expiresIn = 5183999; // seconds: a long-lived token, about sixty days

	static XAMLCall _instance;
	static int requests;

	/// <summary>The page's login handler; FB starts a login only when one is set.</summary>
	public Action onEventConnect;

	/// <summary>The page's answer to the last dialog; null until it answers.</summary>
	public string result;

	public static XAMLCall instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject page = new GameObject("XAMLCall");
				_instance = page.AddComponent<XAMLCall>();
				DontDestroyOnLoad(page);
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null) _instance = this;
		onEventConnect = Connect;
	}

	public void XAMLCallFBConnect()
	{
		if (onEventConnect != null) onEventConnect();
	}

	void Connect()
	{
		Console.WriteLine("[XAMLCall] Facebook login");
		if (Application.internetReachability == NetworkReachability.NotReachable)
			result = dialogDone + "?error_message=" + Uri.EscapeDataString("No network");
		else
			result = dialogDone + "#access_token=" + accessToken + "&expires_in=" + expiresIn;
	}

	public void XAMLCallFBLogout(string token)
	{
		Console.WriteLine("[XAMLCall] Facebook logout");
	}

	/// <summary>
	/// A request dialog is sent to the friends in its "to" parameter; a feed dialog posts.
	/// </summary>
	public void XAMLCallFBRequest(string url)
	{
		Console.WriteLine("[XAMLCall] dialog " + url);
		requests++;
		if (url.Contains("/dialog/apprequests"))
		{
			string answer = dialogDone + "?request=" + requests;
			int i = 0;
			foreach (string id in Parameter(url, "to").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				answer += "&to%5B" + (i++) + "%5D=" + Uri.EscapeDataString(id);
			result = answer;
		}
		else if (url.Contains("/dialog/feed"))
			result = dialogDone + "?post_id=" + requests;
		else
			result = dialogDone + "?error_code=100&error_message=" + Uri.EscapeDataString("Unknown dialog");
	}

	static string Parameter(string url, string name)
	{
		foreach (string pair in url.Substring(url.IndexOf('?') + 1).Split('&'))
			if (pair.StartsWith(name + "=")) return pair.Substring(name.Length + 1);
		return string.Empty;
	}
}
