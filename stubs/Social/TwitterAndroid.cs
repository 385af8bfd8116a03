// Stand-in for the Prime31 Social Networking plug-in's Twitter side for Android (TwitterAndroid,
// TwitterAndroidManager): the login dialog logs the device's user in on the next frame
// (loginDidSucceedEvent with the user name); a tweet is logged and, once logged in, answered on
// the next frame by requestSucceededEvent with a response holding an "id" made from the tweet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TwitterAndroid
{
	private static string s_user;

	public static void init(string consumerKey, string consumerSecret)
	{
		Debug.Log("[Twitter] init with consumer key \"" + consumerKey + "\"");
	}

	public static void showLoginDialog()
	{
		Debug.Log("[Twitter] login dialog");
		Engine.OnNextFrame(delegate
		{
			s_user = Environment.UserName;
			Debug.Log("[Twitter] logged in as " + s_user);
			TwitterAndroidManager.AnswerLoginSucceeded(s_user);
		});
	}

	public static void postUpdateWithImage(string update, byte[] image)
	{
		int size = image == null ? 0 : image.Length;
		if (s_user == null)
		{
			Debug.Log("[Twitter] not logged in: the tweet \"" + update + "\" with an image of " + size + " bytes was not sent");
			return;
		}
		Debug.Log("[Twitter] tweet \"" + update + "\" with an image of " + size + " bytes");
		List<byte> content = new List<byte>(Encoding.UTF8.GetBytes(s_user + "\n" + update + "\n"));
		if (image != null) content.AddRange(image);
		Hashtable response = new Hashtable();
		response["id"] = Prime31.P31RestKit.IdOf(content.ToArray());
		response["text"] = update;
		Engine.OnNextFrame(delegate { TwitterAndroidManager.AnswerRequestSucceeded(response); });
	}
}

public class TwitterAndroidManager : MonoBehaviour
{
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<object> requestSucceededEvent;

	// Never raised by the stand-in: its logins do not fail.
#pragma warning disable 0067
	public static event Action<string> loginDidFailEvent;
#pragma warning restore 0067

	internal static void AnswerLoginSucceeded(string username)
	{
		Action<string> handlers = loginDidSucceedEvent;
		if (handlers != null) Guard(delegate { handlers(username); });
	}

	internal static void AnswerRequestSucceeded(object response)
	{
		Action<object> handlers = requestSucceededEvent;
		if (handlers != null) Guard(delegate { handlers(response); });
	}

	private static void Guard(Action call)
	{
		try
		{
			call();
		}
		catch (Exception e)
		{
			Debug.LogScriptException(e);
		}
	}
}
