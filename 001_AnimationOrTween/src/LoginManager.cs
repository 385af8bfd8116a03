/*
 * Logs the device into the app's server, optionally with a Facebook access token, and holds the
 * user ID, session token, reward and like values the server returns. Start reads a hardware
 * address as the device ID. Update then drives a small state machine, calling LoginToServer while
 * the state is LOGIN_UUID and LoginToFacebook while it is LOGIN_FACEBOOK. LoginToServer posts the
 * request and parks the state in LOGGING_INTO_SERVER until UUIDResponseHandler runs and sets
 * READY. Callers should wait for IsReady before reading the fetched values.
 */
using UnityEngine;
using System.Collections;
using System.Net.NetworkInformation;

public class LoginManager : MonoBehaviour
{
    /// <summary>
    /// Keys looked up in the server's response table; USER_ID_KEY is also the PlayerPrefs key under
    /// which the user ID is cached for offline use.
    /// </summary>
    private const string USER_ID_KEY = "uid";
    private const string SESSION_TOKEN_KEY = "session";
    private const string FACEBOOK_ID_KEY = "fb_id";
    private const string DAILY_REWARD_TODAY_KEY = "daily_reward_today";
    private const string DAILY_REWARD_TOMORROW_KEY = "daily_reward_tomorrow";
    private const string FB_LIKES_KEY = "likes";
    private const string PURCHASED_CURRENCY_KEY = "purchased_currency";

    private const string UUID_ARG = "cfuuid={0}";
    private const string FB_ACCESS_TOKEN_ARG = "access_token={1}";
    /// <summary>
    /// Format string for the POST body, where {0} takes the device ID and {1} the access token, so
    /// device ID A and token T give cfuuid=A&amp;access_token=T.
    /// </summary>
    private const string UUID_FB_TOKEN_ARG = "cfuuid={0}&access_token={1}";

    private string m_strDeviceID = string.Empty;
    private string m_strSessionToken = string.Empty;
    private string m_strFacebookID = string.Empty;
    private string m_strUserID = string.Empty;
    
    private static LoginManager m_instance = null;
	
	public bool m_TestNetworkUnavailable = false;
	public bool m_ForceAdsOn = false;
    
    private int m_iDailyRewardToday;
    private int m_iDailyRewardTomorrow;

    private bool m_bFBLikes = false;
    private bool m_bPurchasedCurrency = false;
    
    private enum eState
    {
        LOGIN_UUID,
        LOGIN_FACEBOOK,
        LOGGING_INTO_SERVER,
        LOGGING_INTO_FACEBOOK,
        READY
    };
    
    /// <summary>
    /// Starting in LOGIN_UUID means a server login begins on the first Update without any outside
    /// call.
    /// </summary>
    private eState m_eState = eState.LOGIN_UUID;
	
	public static LoginManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				// The result is cached after the first lookup; while no LoginManager exists in the
				// scene it stays null and is searched again on each access.
				m_instance = ((LoginManager)FindObjectOfType(typeof(LoginManager)));
			}

			return m_instance;
		}
	}
    
    // Use this for initialization
    void Start ()
    {
        m_strDeviceID = GetMacAddress();
    }
    
    // Update is called once per frame
    void Update ()
    {
        // The LOGGING_ states do nothing here and are left only through callbacks, so a pending
        // request is not posted again every frame.
        switch (m_eState)
        {
        case eState.LOGIN_UUID:
            LoginToServer();
            break;
        case eState.LOGIN_FACEBOOK:
            LoginToFacebook();
            break;
        case eState.LOGGING_INTO_SERVER:
        case eState.LOGGING_INTO_FACEBOOK:
        case eState.READY:
        default:
            break;
        }
    }

    private bool FacebookReady()
    {
        // A valid session and a non-empty token are both needed before the token is sent to the
        // server.
        return (FacebookAndroid.isSessionValid() && (FacebookAndroid.getAccessToken().Length > 0));
    }

    private void LoginToFacebook()
    {
        // An existing session skips the Facebook prompt and goes straight to the server login,
        // which then adds the token.
        if (FacebookReady())
        {
            LoginToServer();
        }
        else
        {
            FacebookManager.loginSucceededEvent += OnFBLoginSuccess;
            FacebookManager.loginFailedEvent += OnFBLoginFailure;

            FacebookAndroid.loginWithRequestedPermissions(UploadManager.Instance.FacebookPermissions);

            // Leaving LOGIN_FACEBOOK stops Update from starting another Facebook login while this
            // one is pending.
            State = eState.LOGGING_INTO_FACEBOOK;
        }
    }

    private void OnFBLoginSuccess()
    {
        Debug.Log("LoginManager::OnFBLoginSuccess : logged in to Facebook");

        LoginToServer();
    }

    private void OnFBLoginFailure(string strError)
    {
        Debug.Log("LoginManager::OnFBLoginSuccess : error logging into Facebook : " + strError);

        // A failed Facebook login still logs into the server; FacebookReady is then false, so only
        // the device ID is sent.
        LoginToServer();
    }
    
    public bool NetworkAvailable()
    {
	      // Test switch that makes the whole login act as if the device were offline.
	      if (m_TestNetworkUnavailable == true)
		     {
			    return false;
		     }
		
        return !(Application.internetReachability == NetworkReachability.NotReachable);
    }
    
    
    public void LoginToServer()
    {
        if (NetworkAvailable() == false)
        {
            // Offline, the user ID falls back to the one saved by the last successful response, an
            // empty string if none was saved; session token and rewards keep their current values.
            m_strUserID = PlayerPrefs.GetString(USER_ID_KEY);
            State = eState.READY;
            return;
        }
        
        // Returning here leaves the state unchanged; from LOGIN_UUID, Update tries again on the
        // next frame.
        if (m_strDeviceID.Length == 0)
        {
            Debug.Log("LoginManager::LoginToServer : device ID null");
            return;
        }
        
        if (WWWManager.Instance == null)
        {
            Debug.Log("LoginManager::LoginToServer : no WWWManager");
            return;
        }

        string strArg = string.Empty;

        if (FacebookReady())
        {
            string strToken = FacebookAndroid.getAccessToken();

            strArg = string.Format(UUID_FB_TOKEN_ARG, m_strDeviceID, strToken); 
        }
        else
        {
            strArg = string.Format(UUID_ARG, m_strDeviceID);
        }

        // The reply arrives in UUIDResponseHandler, which ends the wait by setting READY.
        WWWManager.Instance.PostRequest(AppManager.Server, strArg, new WWWManager.ResponseHandlerDelegate(UUIDResponseHandler));
        State = eState.LOGGING_INTO_SERVER;
    }


    eState State
    {
        get
        {
            return m_eState;
        }
        set
        {
            m_eState = value;
        }
    }

    public void LoginWithFacebook()
    {
        State = eState.LOGIN_FACEBOOK;
    }

    public string SessionToken
    {
        get
        {
            return m_strSessionToken;
        }
    }
    
    public string UserID
    {
        get
        {
            return m_strUserID;
        }
    }

    public string FacebookID
    {
        set
        {
            m_strFacebookID = value;
        }
        get
        {
            return m_strFacebookID;
        }
    }

    public string DeviceID
    {
        get
        {
            return m_strDeviceID;
        }
    }

    public int DailyRewardToday
    {
        get
        {
            return m_iDailyRewardToday;
        }
    }
    
    public int DailyRewardTomorrow
    {
        get
        {
            return m_iDailyRewardTomorrow;
        }
    }

    public bool FacebookLikesApp
    {
        get
        {
            return m_bFBLikes;
        }
    }
    
    public bool IsReady
    {
        get
        {
            return (m_eState == eState.READY);
        }
    }
    
    public void UUIDResponseHandler(string strResponse, bool bError)
    {
        if (bError)
        {
            Debug.Log(string.Format("UUIDResponseHandler : error = {0}", strResponse));
        }
        else
        {
            Hashtable hashResponse = WWWManager.Instance.GetServerResponseTable(strResponse);
            
            Debug.Log("UUIDResponseHandler : response received");
            
            m_strUserID = TableUtils.GetString(hashResponse, USER_ID_KEY);
            m_strSessionToken = TableUtils.GetString(hashResponse, SESSION_TOKEN_KEY);
            m_strFacebookID = TableUtils.GetString(hashResponse, FACEBOOK_ID_KEY);
            m_iDailyRewardToday = TableUtils.GetInt(hashResponse, DAILY_REWARD_TODAY_KEY);
            m_iDailyRewardTomorrow = TableUtils.GetInt(hashResponse, DAILY_REWARD_TOMORROW_KEY);
            m_bFBLikes = TableUtils.GetBool(hashResponse, FB_LIKES_KEY);
            m_bPurchasedCurrency = TableUtils.GetBool(hashResponse, PURCHASED_CURRENCY_KEY);

            // Ads go off only when the server reports purchased currency and m_ForceAdsOn is not
            // set; every other case turns them on.
            if (m_bPurchasedCurrency == true && m_ForceAdsOn == false)
      		{
                AdManager.Instance.TurnOffAds();
      			
      		}
      		else
      		{
      			AdManager.Instance.TurnOnAds();
      		}

            // The session token is logged as *** when present and as an empty string otherwise,
            // never as its value.
            Debug.Log(string.Format("UUIDResponseHandler : sessiontoken={0}, userid={1}, fb_id={2}, reward0={3}, reward1={4}, likes={5}, purchased_currency={6}", 
                                    (string.IsNullOrEmpty(m_strSessionToken) ? string.Empty : "***"), 
                                    m_strUserID, 
                                    m_strFacebookID, 
                                    m_iDailyRewardToday, 
                                    m_iDailyRewardTomorrow,
                                    m_bFBLikes,
                                    m_bPurchasedCurrency));
            
            PlayerPrefs.SetString(USER_ID_KEY, m_strUserID);                                    
        }
        
        // Also reached on error, so READY means the attempt finished, not that it succeeded; after
        // an error the previously held values remain.
        State = eState.READY;
    }

    private string GetMacAddress()
    {
        NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();
		
		foreach (NetworkInterface ni in nis)
		{
            // The first Ethernet interface's address is returned as hex digits without separators;
            // with no Ethernet interface the device ID is empty and LoginToServer logs and returns
            // before posting.
            if(ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet) 
            {
                return ni.GetPhysicalAddress().ToString();
            }
		}
		
		return string.Empty;
    }
}
