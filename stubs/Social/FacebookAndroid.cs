// Stand-in for the Prime31 Social Networking plug-in's Facebook sign-in for Android
// (FacebookAndroid, FacebookManager): logging in always works here. It opens a session with an
// access token made from the app id and the permissions, and raises loginSucceededEvent on the
// next frame.
using System;
using System.Text;
using UnityEngine;

public class FacebookAndroid
{
	private static string s_appId;
	private static string s_accessToken;

	public static void init(string appId)
	{
		s_appId = appId;
		Debug.Log("[Facebook] init with app id \"" + appId + "\"");
	}

	public static bool isSessionValid()
	{
		return s_accessToken != null;
	}

	// The session's token, or "" when there is no session.
	public static string getAccessToken()
	{
		return s_accessToken ?? "";
	}

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		string asked = permissions == null ? "" : string.Join(",", permissions);
		Debug.Log("[Facebook] login" + (s_appId == null ? " (before init)" : "") + " asking for permissions: " + asked);
		Engine.OnNextFrame(delegate
		{
			s_accessToken = "token-" + Prime31.P31RestKit.IdOf(Encoding.UTF8.GetBytes(s_appId + "\n" + asked));
			Debug.Log("[Facebook] logged in");
			FacebookManager.AnswerLoginSucceeded();
		});
	}
}

public class FacebookManager : MonoBehaviour
{
	public static event Action loginSucceededEvent;

	// Never raised by the stand-in: its logins do not fail.
#pragma warning disable 0067
	public static event Action<string> loginFailedEvent;
#pragma warning restore 0067

	internal static void AnswerLoginSucceeded()
	{
		Action handlers = loginSucceededEvent;
		if (handlers == null) return;
		try
		{
			handlers();
		}
		catch (Exception e)
		{
			Debug.LogScriptException(e);
		}
	}
}
