using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using Prime31;



/// <summary>
/// This class provides the functionality for sharing photos and videos
/// via Facebook, YouTube, email, and downloading image to photo album on the device.
/// </summary>
public class UploadManager : MonoBehaviour
{
	const string clientID = "YOUR_GOOGLE_CLIENT_ID";

	// Initialize the Android Plugins for Facebook and Twitter
	#region Accessor Methods and Data Members

	private static UploadManager m_instance;
	public enum E_MEDIA_TYPE
	{
		VIDEO,
		IMAGE,
	};

	private bool m_bRecording = false;
	private bool m_bHaveScreenGrab = false;
	private bool m_bHaveVideo = false;
	private bool m_bLoggedInToFacebook = false;
	private bool m_bLoggedInToTwitter = false;	
	private bool m_bLoggedInToYoutube = false;
	private bool m_hideGUI = false;
	private bool m_bIsUploading = false;
	private int m_uploadProgress = 0;
	private E_MEDIA_TYPE m_mediaType;
	private string m_uploadURL;
	private bool m_bCancelTwitterLogin = false;

	Texture2D m_screenGrabTex = null;
	string m_screenGrabPath = null;
	private string m_youtubeAccessToken;
	static public UploadManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = (UploadManager) FindObjectOfType(typeof(UploadManager));
			}
			return m_instance;
		}
	}
	public bool HaveScreenGrab
	{
		get{ return m_bHaveScreenGrab; }
	}
	public bool HaveVideo
	{
		get{ return m_bHaveVideo; }
		set{ m_bHaveVideo = value;}
	}
	public bool LoggedInToFacebook
	{
		get{ return m_bLoggedInToFacebook; }
	}
	public bool LoggedInToTwitter
	{
		get{ return m_bLoggedInToTwitter; }
	}
	public bool LoggedInToYouTube
	{
		get{ return m_bLoggedInToYoutube; }
		set{ m_bLoggedInToYoutube = value; }
	}

	public bool HideGUI
	{
		get{ return m_hideGUI; }
	}
	public Texture2D ScreenGrabTex
	{
		get{ return m_screenGrabTex; }
	}
	public bool IsUploading
	{
		get{ return m_bIsUploading; }
	}

	public int UploadProgress
	{
		get{ return m_uploadProgress; }
	}
	public string[] FacebookPermissions
	{
		get{ return m_FacebookPermissions;}
	}
	#endregion
	#region Public Methods

	//This function is called from UnityPlayer's EventOnStopPreview 
	//from the ARJavaRecordScreen plugin and should signify that the video
	//capture has completed
	public void VideoCaptureFinished(string strMessage)
	{
		Debug.Log("UploadManager.VideoCaptureFinished: " + strMessage);		
		m_bHaveVideo = true;
		m_mediaType = E_MEDIA_TYPE.VIDEO;
		SharingUI.Instance.ShareMediaUI.SetActiveRecursively(true);
		SharingUI.Instance.YoutubeButton.SetActiveRecursively(true); 
		SharingUI.Instance.TwitterButton.SetActiveRecursively(false); 


	}
	//Upload video to Facebook
	public void UploadToFacebook(string message)
	{
		message += "\n\nTalking Skeleton iTunes Link : https://download.example/app";
		if(m_mediaType == E_MEDIA_TYPE.VIDEO)
			StartCoroutine(LoadAndPostVideoCoroutine(message));
		if(m_mediaType == E_MEDIA_TYPE.IMAGE)
		{
            if (MessageManager.Instance)
                MessageManager.Instance.ShowMessage(MessageManager.Instance.FACEBOOKPOSTMESSAGE);
            Facebook.instance.postImage(FileManager.Instance.ImageData, message, completionHandler);
		}
	}

	//Post image to Facebook wall
	public void FacebookImagePostDialog() 
	{
		// optionally chain in some callbacks
		EtceteraAndroidManager.promptFinishedWithTextEvent -= PostImageToFacebook;	// a cancelled prompt left it listening
		EtceteraAndroidManager.promptFinishedWithTextEvent += PostImageToFacebook;
		
		// set up the text fields as well as default values
		EtceteraAndroid.showAlertPrompt( "Post Image To Wall:", "EnterMessage", "Type your message", string.Empty, "Ok", "Cancel" );
	}

	//Save the latest captured media to the device's photo gallery
	public void SaveToPhotoAlbum()
	{
		if(m_mediaType == E_MEDIA_TYPE.IMAGE)
			SaveImageToPhotoAlbum();
		if(m_mediaType == E_MEDIA_TYPE.VIDEO)
			SaveVideoToPhotoAlbum();			
	}

	//Post image to Twitter
	public void TwitterImagePostDialog()
	{
		StartCoroutine(TweetImageCoroutine());
	}

	//Save image to photo album
	public void SaveImageToPhotoAlbum()
	{
		StartCoroutine(SaveImageToPhotoAlbumInternal());

	}

	//Save image to photo album
	IEnumerator SaveImageToPhotoAlbumInternal()
	{
		if(MessageManager.Instance)
			MessageManager.Instance.ShowMessage(MessageManager.Instance.SAVING_PHOTO_MESSAGE);
		EtceteraAndroid.saveImageToGallery(m_screenGrabPath, "Talking Skeleton");			
		EtceteraAndroid.showAlert( "Talking Skeleton", "Photo Saved To Album", "Ok" );	
		
		yield return !File.Exists(m_screenGrabPath);
        MessageManager.Instance.HideMessage();
        
    }

	//Save video to photo album
	//This is where a call to plugin's function is made
	[DllImport ("__Internal")]
	private static extern void _saveVideoToPhotoAlbum(string filePath);
	
	public void SaveVideoToPhotoAlbum()
	{
		_saveVideoToPhotoAlbum(FileManager.LocalPath("screen.mov"));	
	}

	//Email Image or Video
	public void Email()
	{
		if(m_mediaType == E_MEDIA_TYPE.IMAGE)
			EmailScreenShot();
		if(m_mediaType == E_MEDIA_TYPE.VIDEO)
			EmailVideo();	
	}

	//Email screenshot
	public void EmailScreenShot()
	{
		string subject = "A Spooky Pic from Talking Skeleton";
		string body = "Check out this spooky pic taken with the Talking Skeleton mobile app ! https://download.example/app";
		EtceteraAndroid.showEmailComposer( string.Empty, subject, body, false, m_screenGrabPath );
	}

	//Email video
	public void EmailVideo()
	{
		string subject = "A Spooky Vid from Talking Skeleton";
		string body = "Check out this cool vid taken with the Talking Skeleton mobile app ! https://download.example/app!";	
		EtceteraAndroid.showEmailComposer( string.Empty, subject, body, false, FileManager.LocalPath("screen.mov") );

	}
	public void OpenLink()
	{
		SharingUI.Instance.ShareLinkUI.SetActiveRecursively(false);		
		Debug.Log("UploadManager::OpenLink : "+m_uploadURL);
		EtceteraAndroid.showWebView(m_uploadURL);
	}

	public void EmailLink()
	{
		SharingUI.Instance.ShareLinkUI.SetActiveRecursively(false);				
		string subject = "Talking Skeleton";
		string body = "Check it out!";
		string html = "<a href=\"" + m_uploadURL +"\">" + m_uploadURL +"</a>";
		EtceteraAndroid.showEmailComposer( string.Empty, subject, body + " " + html, true, m_screenGrabPath );
	}
	public void EmailSupport()
	{
        string deviceID = LoginManager.Instance.DeviceID;
        Debug.Log("user uuiD" + deviceID);
        
        SharingUI.Instance.ShareLinkUI.SetActiveRecursively(false);
		string subject = "Talking Skeleton support";
		string body = "Device ID = " + deviceID + "     \n\n         YOUR MESSAGE HERE\n\n";
		string support_email = "support@app.example";
		EtceteraAndroid.showEmailComposer( support_email, subject, body, false, m_screenGrabPath );
	}

	//Take screengrab or photo
	public void ScreenGrab()
	{
		StartCoroutine(ScreenGrabCoroutine());
	}

	public void PostToFacebook()
	{
		StartCoroutine(FBPostCoroutine(m_mediaType));
	}

	public void PostToYouTube()
	{
		StartCoroutine(YTPostCoroutine());
	}

	public void LoadAndPostVideo()
	{
	}

	public void ClearScreenGrab()
	{
		Debug.Log("Clearing screen grab");
		m_bHaveScreenGrab = false;
        Destroy(SharingUI.Instance.m_UITex.material.mainTexture);
		SharingUI.Instance.m_UITex.material.mainTexture = null;
		SharingUI.Instance.m_UITex.enabled = false;
	}

	public void LogInToYoutube()
	{
	#if UNITY_ANDROID
		YouTubeLogin(clientID);
	#endif
	}

	public void UploadToYouTube(string title, string description)
	{
	#if UNITY_ANDROID
        m_bIsUploading = true;
        m_uploadProgress= 0;
        SharingUI.Instance.progressBar.SetProgress(0);
		Upload(title, description);
	#endif
	}
	#endregion
	#region Events
	public void SavedImageToPhotosCallback(string message)
	{
		MessageManager.Instance.HideMessage();
		if(message == "error") 
			Debug.Log("Failed To Save Image");
		else 
			Debug.Log("Saved Image");

		SharingUI.Instance.ShowShareImageUI();
	}
	#endregion
	#region Framework Events
	// Listens to all the framework events
	void Start()
	{	
		Debug.Log("Initializing facebook plugin with appid "+AppManager.FacebookAppID);
		string consumerKey = "YOUR_TWITTER_CONSUMER_KEY";
		string consumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
		
		FacebookAndroid.init(AppManager.FacebookAppID);
		TwitterAndroid.init(consumerKey, consumerSecret);
		
		//Init Twitter listeners
		TwitterAndroidManager.loginDidSucceedEvent += OnTwitterLogin;
		TwitterAndroidManager.loginDidFailEvent += OnTwitterLoginFailed;
		TwitterAndroidManager.requestSucceededEvent += OnTwitterPostSuccess;
		
		if(SharingUI.Instance)
			SharingUI.Instance.HideAll();
	}
	//Facebook Events
	void OnFBLogin()
	{
		Debug.Log("Logged in to Facebook");
		m_bLoggedInToFacebook = true;
	}
	
	void OnTwitterLogin(string username)
	{
		OnTwitterLogin();
	}
	void OnTwitterLogin()
	{
		m_bLoggedInToTwitter = true;
	}
	
	void OnTwitterLoginFailed(string strError)
	{
		m_bCancelTwitterLogin = true;
	}

	void TweetImage(string message)
	{
		TwitterAndroid.postUpdateWithImage(message, FileManager.Instance.ImageData);
		EtceteraAndroidManager.promptFinishedWithTextEvent -= TweetImage;	
	}
	

	
	void PostImageToFacebook(string message)
	{
		EtceteraAndroidManager.promptFinishedWithTextEvent -= PostImageToFacebook;
		message += "\n\nTalking Skeleton iTunes Link : https://download.example/app";
		Facebook.instance.postImage( FileManager.Instance.ImageData, message, completionHandler);
	}

	void OnTwitterPostSuccess(object response)
	{
		EtceteraAndroid.showAlert( "Twitter", "tweet successfull", "OK" );
	}
	void OnTwitterPostSuccess()
	{
		
	}

	void ShowScreenGrab( Texture2D tex )
	{
		Debug.Log("Got screen grab texture");
		m_screenGrabTex = tex;
		
		if(SharingUI.Instance && SharingUI.Instance.m_UITex != null)
		{
			SharingUI.Instance.m_UITex.material.mainTexture = tex;
			SharingUI.Instance.m_UITex.enabled = true;
		}
		m_bHaveScreenGrab = true;
	}
	
	void ShowScreenGrabFailed( string error )
	{
		Debug.Log( "Failed to load screen grab texture: " + error );
	}


	void completionHandler( string error, object result )
	{
		if(MessageManager.Instance != null)
			MessageManager.Instance.HideMessage();
		if( error != null )
			Debug.LogError( error );
		else
		{
			Debug.Log("completionHandler");
			ResultLogger.logObject( result );
		Hashtable resultTable = (Hashtable)result;
		if(resultTable!=null && resultTable.ContainsKey("id"))
		{
            m_uploadURL = "https://www.facebook.com/" + resultTable["id"].ToString();
			if(SharingUI.Instance != null && SharingUI.Instance.ShareLinkUI != null)
            SharingUI.Instance.ShareLinkUI.SetActiveRecursively(true);
		}
		}


		if(SharingUI.Instance != null && SharingUI.Instance.progressBar != null)
        SharingUI.Instance.progressBar.Hide();
	}




	// Other Methods
	public void ParseLogin(string loginResult)
	{
		Debug.Log("Logged in to youtube");
		m_youtubeAccessToken 	= loginResult;
		Instance.LoggedInToYouTube 	= true;
	}
	
	public void YTUploadComplete(string uploadURL)
	{		
		if(uploadURL == "error")
			Debug.Log("Upload Failed");
		else
			Debug.Log("Video uploaded to: "+uploadURL);

        m_bIsUploading = false;
        SharingUI.Instance.progressBar.Hide();
	}
	
	public void YTUploadProgress(string progress)
	{
		Debug.Log(progress + "% Complete");
        m_uploadProgress = int.Parse(progress);
        SharingUI.Instance.progressBar.SetProgress(m_uploadProgress/100.0f);

	}
	
	#endregion
	#region Coroutines
	private IEnumerator ScreenGrabCoroutine()
	{
		m_hideGUI = true;
		PhotoUI.Instance.HideUI();
		PhotoUI.Instance.SelectCaption(null);
		ARBinding.pauseVideoTexture();
		
		yield return null;
		// If there was a previous screen grab texture free it
		if( m_screenGrabTex != null )
			Destroy( m_screenGrabTex );
		m_screenGrabTex = null;
		
		// Delete previous screen grab
		// Data path is determined in the file access util
		string filename = "screenGrab.png";
		m_screenGrabPath = FileManager.LocalPath(filename);

		
		yield return new WaitForEndOfFrame();

		if(File.Exists(m_screenGrabPath))
		{
			File.Delete(m_screenGrabPath);
			while(File.Exists(m_screenGrabPath))
			{
				yield return null;
			}
		}

		Application.CaptureScreenshot(filename);

		int frame = 0;
		while(!File.Exists(m_screenGrabPath) && frame < 30)
		{
			yield return null;
			frame++;
		}

		MessageManager.Instance.ShowMessage(MessageManager.Instance.TAKE_PHOTO_MESSAGE);
		if(SharingUI.Instance != null)
			SharingUI.Instance.gameObject.SetActive(true);
		yield return StartCoroutine(FileManager.Instance.Load(filename, false));

		Texture2D tex = EtceteraAndroidManager.textureFromFileAtPath(m_screenGrabPath);
		if( tex == null)
			ShowScreenGrabFailed("Error loading "+m_screenGrabPath);
		else
			ShowScreenGrab(tex);

		
		m_bHaveScreenGrab = (tex != null);
		yield return null;
		if(MessageManager.Instance)
			MessageManager.Instance.HideMessage();
		ARBinding.unpauseVideoTexture();
		
		m_hideGUI = false;
		PhotoUI.Instance.ShowUI();
		m_mediaType = E_MEDIA_TYPE.IMAGE;
		if(SharingUI.Instance != null)
		{
			SharingUI.Instance.gameObject.SetActive(true);
			SharingUI.Instance.ShowShareImageUI();
		}
	}
	
	private IEnumerator FBPostCoroutine(E_MEDIA_TYPE mediaType)
	{
        if(!FacebookAndroid.isSessionValid())
        {
            Debug.Log("UPLOADMANAGER : LOGGING IN TO FACEBOOK");
            string[] permissions = {"email", "user_games_activity"};
            FacebookAndroid.loginWithRequestedPermissions(permissions);
        }

        while(!FacebookAndroid.isSessionValid())
            yield return null;

		m_mediaType = mediaType;
 		
		NGUITools.SetActive(SharingUI.Instance.FacebookCommentUI, true);
		if( SharingUI.Instance.MessageTex != null)
		{
			SharingUI.Instance.MessageTex.enabled = true;
			Material messageMaterial = new Material(SharingUI.Instance.MessageTex.material);
			messageMaterial.mainTexture = m_screenGrabTex;
			SharingUI.Instance.MessageTex.material = messageMaterial;
		}
		SharingUI.Instance.ShareMediaUI.SetActiveRecursively(false);
		

		
	}

	private IEnumerator YTPostCoroutine()
	{
		if(!LoggedInToYouTube)
			LogInToYoutube();
		
		while(!LoggedInToYouTube)
			yield return null;

		m_mediaType = E_MEDIA_TYPE.VIDEO;
		SharingUI.Instance.ShareMediaUI.SetActiveRecursively(false);		
		SharingUI.Instance.YouTubeCommentUI.SetActiveRecursively(true);
		
	}

	private IEnumerator TweetImageCoroutine()
	{
		m_bCancelTwitterLogin = false;
		if(!LoggedInToTwitter)
		{	
			TwitterAndroid.showLoginDialog();
		}
		
		while(!LoggedInToTwitter)
		{
			if(m_bCancelTwitterLogin)
				yield break;
			yield return null;
		}
		EtceteraAndroid.showAlertPrompt( "Tweet Image", "Enter message", "Type your message", "Talking Skeleton is cool!", "Ok", "Cancel" );
		EtceteraAndroidManager.promptFinishedWithTextEvent -= TweetImage;	// a cancelled prompt left it listening
		EtceteraAndroidManager.promptFinishedWithTextEvent += TweetImage;
	}

	private IEnumerator LoadAndPostVideoCoroutine(string message)
	{
        SharingUI.Instance.FacebookCommentUI.SetActiveRecursively(false);
        SharingUI.Instance.progressBar.SetProgress(0);

        StartCoroutine(FileManager.Instance.Load("screen.mov", true));
		while(FileManager.Instance.status==FileManager.STATUS.LOADING)
			yield return null;
		if(FileManager.Instance.status==FileManager.STATUS.LOADED)
		{

			Dictionary<string,object> parameters = new Dictionary<string, object>();
			parameters.Add("video.mov",FileManager.Instance.VideoData);
			parameters.Add("message", message);
			parameters.Add("title", string.Empty);
			parameters.Add("description", message);
			parameters.Add("contentType","video/quicktime");
			((P31RestKit)Facebook.instance).post( "me/videos", parameters, completionHandler );
		}
	}

	#endregion

	#region Java Binding
	[DllImport ("__Internal")]
	private static extern void YouTubeLogin(string str_url);
	[DllImport ("__Internal")]
	private static extern void Upload(string title, string desc);
	#endregion
	
	private string[] m_FacebookPermissions = new string[]{"publish_actions", "user_games_activity","video_upload"};
}
