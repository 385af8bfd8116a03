// Stand-in for the Prime31 Etcetera plug-in for Android (the events and texture loading): the
// open text prompt's answer is raised by name (Raise, called by the host when the user types it),
// and an image file becomes a texture of the image's size.
using System;
using System.IO;
using UnityEngine;

public class EtceteraAndroidManager : MonoBehaviour
{
	public static event Action<string> promptFinishedWithTextEvent;

	// The title of the text prompt on screen, or null.
	internal static string s_openPrompt;

	// The user's answer to the open text prompt: raises promptFinishedWithTextEvent with the text
	// and closes the prompt. Returns false (and raises nothing) for another event name or when no
	// text prompt is open (a plain alert has no text field).
	internal static bool Raise(string eventName, params object[] args)
	{
		if (eventName != "promptFinishedWithTextEvent") return false;
		if (s_openPrompt == null)
		{
			Debug.Log("[Etcetera] no text prompt is open to answer");
			return false;
		}
		string text = args != null && args.Length > 0 && args[0] != null ? args[0].ToString() : "";
		Debug.Log("[Etcetera] text prompt \"" + s_openPrompt + "\" answered \"" + text + "\"");
		s_openPrompt = null;
		Action<string> handlers = promptFinishedWithTextEvent;
		if (handlers == null) return true;
		try
		{
			handlers(text);
		}
		catch (Exception e)
		{
			Debug.LogScriptException(e);
		}
		return true;
	}

	// A texture of the PNG or JPEG file's size; null if there is no such file or it is no image.
	public static Texture2D textureFromFileAtPath(string filePath)
	{
		if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return null;
		byte[] bytes = File.ReadAllBytes(filePath);
		bool png = bytes.Length > 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
		bool jpeg = bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8;
		if (!png && !jpeg) return null;
		int width, height;
		WWW.ImageSize(bytes, out width, out height);
		Texture2D texture = new Texture2D(width, height);
		texture.name = Path.GetFileName(filePath);
		return texture;
	}
}
