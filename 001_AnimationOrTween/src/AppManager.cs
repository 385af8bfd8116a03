using System;
using System.Collections;
using UnityEngine;

public class AppManager : MonoBehaviour
{
#region Constants
	// --------------------------------------------------------------
	// Purpose	:	Asset server root url for prod and stage servers
	// --------------------------------------------------------------
	public const string ASSET_ROOT = "https://assets.example/crazyfan/assets";

#endregion Constants
	
#region Constructors
	/// <summary>
	/// Only PRODUCTION and STAGE have server and app ID entries. m_Testing and m_FacebookApp are
	/// public serialized fields, so values set in the inspector replace these defaults.
	/// </summary>
	public AppManager ()
	{
		m_FacebookAppIDTable = new Hashtable ();	
		m_FacebookAppIDTable.Add (eFacebookApp.PRODUCTION, "YOUR_FACEBOOK_APP_ID");
		m_FacebookAppIDTable.Add (eFacebookApp.STAGE, "YOUR_FACEBOOK_APP_ID");

		m_IOSAppSecretTable = new Hashtable ();	
		// Only PRODUCTION has a secret. For any other app, Awake leaves IOS_AppSecret at its
		// previous value.
		m_IOSAppSecretTable.Add (eFacebookApp.PRODUCTION, "");
		
		m_ServerTable = new Hashtable ();	
        m_ServerTable.Add(eFacebookApp.PRODUCTION, "api-server.example");
		m_ServerTable.Add (eFacebookApp.STAGE, "api-server.example");
		
		m_Testing = true;
		m_FacebookApp = eFacebookApp.PRODUCTION;		
    }
#endregion Constructors
	
#region Enumerations	
	// Defines which Facebook account to use for authentication	
	// Note:  The ordinal values below should continue to increment
	//        automatically as we add more test Facebook accounts.	
	public enum eFacebookApp
	{
		LOCAL = 0,
		STAGE = 1,
		PRODUCTION = 2,
		AWS_DEV = 3,
        DEV = 4
	}
	/// <summary>
	/// Every app other than PRODUCTION gets the stage path. The result always ends in a slash.
	/// </summary>
	public string AssetServerRoot
	{
		get
		{
			string assetRootUrl = AppManager.ASSET_ROOT;
			if(FacebookApp == eFacebookApp.PRODUCTION)
				assetRootUrl += "/prod/";
			else
				assetRootUrl += "/stage/";
			
			return assetRootUrl;
		}	
	}

	public eFacebookApp FacebookApp
	{
		get
		{
			return m_FacebookApp;
		}
	}
#endregion Enumerations

#region Hashtables
	// Table for FB App Ids
	private Hashtable m_FacebookAppIDTable;
	
	// Table for iOS App Secrets
	private Hashtable m_IOSAppSecretTable;

	// Table for Server Names
	private Hashtable m_ServerTable;
#endregion Hashtables
	
#region Properties
	
	// URL query command for user data request
	public static string USER_QUERY =  "/crazyfan/api/";
	
	private static bool m_bAppIDAndServerSet = true;
	
	private static string m_strServer = string.Empty;
	
	// Becareful shifting between testing and production
	// as FB account logon is not valid, will need to
	// request reauthentication.
	private static string m_strFacebookAppId = string.Empty;
	
	// Currently unused in usage in workflow
	private static string m_iosAppSecret = string.Empty;
	
	// Server prefix to http:// or https:// url request
	private static string m_strServerPrefix = string.Empty;
	// 'http://' or 'https://'
     
	
	public static string FacebookAppID
	{
		get
		{
			return m_strFacebookAppId;
		}
		set
		{
			m_strFacebookAppId = value;	
		}
	}
	
	/// <summary>
	/// Reads made before Awake return the bare host, because the prefix is still empty. The setter
	/// stores the host only, never the scheme.
	/// </summary>
	public static string Server
	{
		get
		{
			return m_strServerPrefix + m_strServer;
		}
		set
		{
			m_strServer = value;
		}
	}
	
	public static string IOS_AppSecret
	{
		get
		{
			return m_iosAppSecret;
		}
		set
		{
			m_iosAppSecret = value;
		}
	}
	// Flag for testing or production runtime servers
	public bool m_Testing;
	
	public bool Testing
	{
		get
		{
			return m_Testing;
		}	
	}
		
	public eFacebookApp m_FacebookApp;
	
	private bool m_bFacebookInitialized;
	
    // -----------------------------------------------------
    // Purpose: Get the query action url for user data
    // -----------------------------------------------------
    private static string GetUserQueryUrl()
    {
        return Server + USER_QUERY;        
    }
    
    // -----------------------------------------------------
    // Purpose: Get the full url query path for user data
    // -----------------------------------------------------
    public static string UserDataUrl(string strPrefix, string strFBid)
    {
        // Parts are joined without separators: prefix + host + "/crazyfan/api/" + strPrefix +
        // strFBid.
        return GetUserQueryUrl() + strPrefix + strFBid;
    }
	
	// -----------------------------------------------------
	// Purpose: Get the full url path
	// -----------------------------------------------------
	public static string APIUrl(string apiCall)
	{
		return Server + USER_QUERY + apiCall;
	}
		
#endregion Properties
	/// <summary>
	/// Server, FacebookAppID and IOS_AppSecret are static, so the last AppManager to wake sets them
	/// for every instance. A SetPageURL call made before Awake is overwritten here, but the scheme
	/// prefix chosen here also applies to any host set later.
	/// </summary>
	void Awake()
	{
		// Set the server address; apps with no entries of their own use stage's, as the asset root does
		eFacebookApp app = m_ServerTable.ContainsKey(m_FacebookApp) ? m_FacebookApp : eFacebookApp.STAGE;
		AppManager.Server =  m_ServerTable[app].ToString();	
		AppManager.FacebookAppID =  m_FacebookAppIDTable[app].ToString();
		
		// If testing in the Flash player use http, otherwise https
		if(m_Testing && (UnityEngine.Application.platform == RuntimePlatform.FlashPlayer))
			m_strServerPrefix = "http://";
		else
			m_strServerPrefix = "https://";

		// If using iOS facebook login, set the ios app secret code
		if(m_IOSAppSecretTable.ContainsKey(m_FacebookApp))
			AppManager.IOS_AppSecret = m_IOSAppSecretTable[m_FacebookApp].ToString();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	// Set non-static version
	public void SetPageURL(object pageURL)
	{
		SetPageURL(pageURL.ToString());
	}

	/// <summary>
	/// Only the text after the first '?' is read, as '&amp;'-separated key=value pairs. Unknown
	/// keys and pairs without '=' are skipped, and a repeated key keeps its last value. Text after
	/// a second '=' is dropped, and values are not URL-decoded.
	/// </summary>
	public static void SetPageURL(string strURL)
	{
		string[] parts = strURL.Split('?');
		if (parts.Length < 2)
			return;
		string[] args = parts[1].Split('&');
		foreach(string arg in args)
		{
			string []keyValue = arg.Split('=');
			if (keyValue.Length < 2)
				continue;
			
			switch (keyValue[0])
			{
			case "fbappid":
				AppManager.FacebookAppID = keyValue[1];
				Debug.Log("*** AppManager::SetPageURL : FacebookAppID = " + AppManager.FacebookAppID);
				break;
			case "hostname":
				AppManager.Server = keyValue[1];
				Debug.Log("*** AppManager::SetPageURL : Server = " + AppManager.Server);
				break;
			}
		}
		
		m_bAppIDAndServerSet = true;
	}

	private void TestSetPageURL()
	{
		//For a local run feed the stage page with data 
		string testPage = "test-site.example/Stage.swf";
		string testQuery = "?fbappid=YOUR_TEST_FACEBOOK_APP_ID&hostname=test-server.example";
		SetPageURL (testPage + testQuery);
	}
}
