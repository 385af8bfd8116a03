/*
 * Sends label text to UploadManager when clicked.
 */
using UnityEngine;

public class UploadButton : MonoBehaviour
{
    public enum E_VIDEO_TARGET
    {
        FACEBOOK,
        YOUTUBE
    };


	public E_VIDEO_TARGET uploadTarget = E_VIDEO_TARGET.FACEBOOK;
	public UILabel inputField;
	public UILabel inputField2;
	
	void OnClick()
	{
		if(uploadTarget == E_VIDEO_TARGET.FACEBOOK)
		{						
			UploadManager.Instance.UploadToFacebook(inputField.text);		
		}
		
		// Facebook uses inputField as the message. YouTube uses it as the title, with inputField2
		// as the description.
		if(uploadTarget == E_VIDEO_TARGET.YOUTUBE)
		{
			UploadManager.Instance.UploadToYouTube(inputField.text, inputField2.text);
		}
	}
}
