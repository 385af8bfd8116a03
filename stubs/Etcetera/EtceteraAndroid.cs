// Stand-in for the Prime31 Etcetera plug-in for Android (the calls): alerts, text prompts, web
// views, e-mail composers and the photo prompt only log what they would show; a text prompt stays
// open until the user's answer comes (EtceteraAndroidManager.Raise); saving to the gallery copies
// the image into a "gallery" folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("[Etcetera] alert \"" + title + "\": \"" + message + "\" [" + positiveButton + "]");
	}

	// The answer comes later, when the user has typed it (EtceteraAndroidManager.Raise).
	public static void showAlertPrompt(string title, string message, string promptHint, string promptText, string positiveButton, string negativeButton)
	{
		Debug.Log("[Etcetera] text prompt \"" + title + "\": \"" + message + "\", hint \"" + promptHint + "\", text \"" + promptText
			+ "\" [" + positiveButton + "] [" + negativeButton + "]");
		EtceteraAndroidManager.s_openPrompt = title;
	}

	public static void showWebView(string url)
	{
		Debug.Log("[Etcetera] web view of \"" + url + "\"");
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath)
	{
		string attachment = string.IsNullOrEmpty(attachmentFilePath) ? "no attachment"
			: "attachment " + attachmentFilePath + (File.Exists(attachmentFilePath) ? "" : " (missing)");
		Debug.Log("[Etcetera] e-mail composer to \"" + toAddress + "\", subject \"" + subject + "\", " + (isHTML ? "HTML" : "text")
			+ " \"" + text + "\", " + attachment);
	}

	public static void promptToTakePhoto(int desiredWidth, int desiredHeight, string name)
	{
		Debug.Log("[Etcetera] photo prompt \"" + name + "\" for a " + desiredWidth + "x" + desiredHeight + " photo");
	}

	// Copies the image into the gallery folder, named after the title; false if there is no image.
	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (string.IsNullOrEmpty(pathToPhoto) || !File.Exists(pathToPhoto))
		{
			Debug.Log("[Etcetera] no image at \"" + pathToPhoto + "\" to save to the gallery");
			return false;
		}
		string gallery = Path.Combine(Application.persistentDataPath, "gallery");
		Directory.CreateDirectory(gallery);
		string baseName = string.IsNullOrEmpty(title) ? Path.GetFileNameWithoutExtension(pathToPhoto) : title;
		foreach (char c in Path.GetInvalidFileNameChars()) baseName = baseName.Replace(c, '_');
		string extension = Path.GetExtension(pathToPhoto);
		string target = Path.Combine(gallery, baseName + extension);
		for (int n = 2; File.Exists(target); n++) target = Path.Combine(gallery, baseName + " " + n + extension);
		File.Copy(pathToPhoto, target);
		Debug.Log("[Etcetera] saved \"" + pathToPhoto + "\" to the gallery as " + target);
		return true;
	}
}
