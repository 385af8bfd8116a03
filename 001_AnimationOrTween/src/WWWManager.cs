using UnityEngine;
using System.Collections;
using System.Collections.Generic;

 
/// <summary>
/// This class provides the functionality to make POST and GET requests to 
/// the object cloud backend.
/// </summary>
public class WWWManager : MonoBehaviour {
 
	/// <summary>
	/// On failure, strResponse holds the WWW error text instead of a response body.
	/// </summary>
	public delegate void ResponseHandlerDelegate(string strResponse, bool bError);
	private static WWWManager m_instance = null;
	
	/// <summary>
	/// Probably the only method you should interact with
	/// </summary>
	public static WWWManager Instance
	{
		// The first access searches the scene and caches the result. It returns null if no
		// WWWManager exists.
		get
		{
			if(m_instance==null)
			{
				m_instance = (WWWManager)FindObjectOfType(typeof(WWWManager));
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Given  a response in JSON format, return the equivalent System.Collections.Hashtable
	/// </summary>
	/// <param name="strResponse">
	/// A web service response <see cref="System.String"/>
	/// </param>
	public Hashtable GetServerResponseTable(string strResponse)
	{
		// The response is URL-unescaped before JSON decoding. A top-level JSON array makes this
		// cast throw, while a null decode result passes through as null.
		string strDecodedResponse = WWW.UnEscapeURL(strResponse);
		return (Hashtable)MiniJSON.JsonDecode(strDecodedResponse);
	}
	
	/// <summary>
	/// Given  a response in JSON format, return the equivalent System.Object
	/// </summary>
	/// <param name="strResponse">
	/// A web service response <see cref="System.String"/>
	/// </param>
	public object GetRawServerResponseObject(string strResponse)
	{
		// Returns whatever MiniJSON produces: a Hashtable, an ArrayList, a scalar, or null.
		string strDecodedResponse = WWW.UnEscapeURL(strResponse);
		return MiniJSON.JsonDecode(strDecodedResponse);
	}

	/// <summary>
	/// Given  a response in JSON format, return the equivalent System.Object
	/// </summary>
	/// <param name="strResponse">
	/// A web service response <see cref="System.String"/>
	/// </param>
	public object GetServerResponseObject(string strResponse)
	{		
		string strDecodedResponse = WWW.UnEscapeURL(strResponse);
		return MiniJSON.JsonDecode(strDecodedResponse);
	}



	/// <summary>
	/// Used to Post to web service
	/// </summary>
	/// <param name="strRequest">
	/// The web service URL
	/// </param>
	/// <param name="strData">
	/// Data - generally count as form and encoded for POST
	/// </param>
	/// <param name="fnResponseHandler">
	/// Callback function that is called when quest is completed <see cref="WWWManager.ResponseHandlerDelegate"/>
	/// </param>
	public void PostRequest(string strRequest,string strData,ResponseHandlerDelegate fnResponseHandler)
	{
		// Returns at once; the handler runs in a later frame, when the request finishes.
		StartCoroutine(PostRequestInternal(strRequest,strData,fnResponseHandler));
	}
	
	/// <summary>
	/// Used to GET from web service - generally only used for testing
	/// </summary>
	/// <param name="strRequest">
	/// The web service URL
	/// </param>
	/// <param name="fnResponseHandler">
	/// Callback function that is called when quest is completed <see cref="WWWManager.ResponseHandlerDelegate"/>
	/// </param>
	public void GetRequest(string strRequest,ResponseHandlerDelegate fnResponseHandler)
	{
		StartCoroutine(GetRequestInternal(strRequest,fnResponseHandler));
	}
	#region Internal Methods

	/// <summary>
	/// A Callback function to be called after a request is completed <see cref="WWWManager.ResponseHandlerDelegate"/>
	/// </summary>
	/// <param name="strResponse">
	/// A web service response <see cref="System.String"/>
	/// </param>
	/// <param name="bError">
	/// True if there was an error<see cref="System.Boolean"/>
	/// </param>
	/// <param name="fnResponseHandler">
	/// Callback function <see cref="ResponseHandlerDelegate"/>
	/// </param>
	private void GetResponse(string strRequest, string strResponse,bool bError,ResponseHandlerDelegate fnResponseHandler)
	{
		if(bError)
			Debug.Log(string.Format("GetResponse : strRequest = {0} response = {1}",strRequest,strResponse));

		// The handler is called on both success and error, and must not be null.
		fnResponseHandler.Invoke(strResponse,bError);
	}
	#endregion
	#region coroutines
	/// <summary>
	/// Send HTTP Post
	/// </summary>
	/// <param name="strRequest">
	/// The web service URL<see cref="System.String"/>
	/// </param>
	/// <param name="strData">
	/// Data - generally count as form and encoded for POST<see cref="System.String"/>
	/// </param>
	/// <param name="fnResponseHandler">
	/// Callback function that is called when quest is completed <see cref="WWWManager.ResponseHandlerDelegate"/>
	/// </param>
	private IEnumerator PostRequestInternal(string strRequest,string strData,ResponseHandlerDelegate fnResponseHandler)
	{
		Debug.Log(string.Format("PostRequestInternal : strRequest = {0} data = {1}",strRequest,strData));
		string strResponse = string.Empty;
		bool bError = false;
	  	Debug.Log ("PostRequestInternal : "+strRequest+" data = "+strData);
		
		//POST	
		Hashtable headersTable 			= new Hashtable();
        // The body is sent as form data, so strData must already be url-encoded key=value pairs.
        headersTable["Content-Type"] 	= "application/x-www-form-urlencoded";
		byte[] postData 				= System.Text.Encoding.UTF8.GetBytes(strData);
		
		WWW www                          = new WWW(strRequest,postData,headersTable);
		// The loading screen covers the wait for the request and is turned off before the handler
		// runs, even on error.
		LoadingScreenManager.Instance.SetLoadingScreenActive(true);
		yield return www;	
		
		LoadingScreenManager.Instance.SetLoadingScreenActive(false);
      	// A null error means success; the body text is passed on unchanged.
      	if (www.error == null)
      	{
			bError = false;
			strResponse = www.text;	
      	}
		else
		{
			bError = true;		
			strResponse = www.error;
		}

		GetResponse(strRequest,strResponse,bError,fnResponseHandler);
	}


	/// <summary>
	/// Send HTTP Get
	/// </summary>
	/// <param name="strRequest">
	/// The web service URL<see cref="System.String"/>
	/// </param>
	/// <param name="fnResponseHandler">
	/// Callback function that is called when quest is completed <see cref="WWWManager.ResponseHandlerDelegate"/>
	/// </param>
	private IEnumerator GetRequestInternal(string strRequest,ResponseHandlerDelegate fnResponseHandler)
	{
		Debug.Log("GetRequestInternal : request = "+strRequest);
		
		string strResponse			= string.Empty;
		bool bError 				= false;

		WWW www                          = new WWW (strRequest);
		// The same loading screen logic as the POST request, covering only the network wait.
		LoadingScreenManager.Instance.SetLoadingScreenActive(true);
		yield return www;	
		LoadingScreenManager.Instance.SetLoadingScreenActive(false);
      	if (www.error == null)
      	{
			bError = false;
			strResponse = www.text;	
      	}
		else
		{
			bError = true;		
			strResponse = www.error;
		}

		GetResponse(strRequest,strResponse,bError,fnResponseHandler);
	}
	#endregion
}
