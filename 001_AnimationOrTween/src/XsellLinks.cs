/*
 * Opens store pages for other apps. Each public method passes one fixed URL field to
 * Application.OpenURL and does nothing else. The methods take no arguments and return nothing.
 * Start and Update are empty.
 */
using UnityEngine;

public class XsellLinks : MonoBehaviour {
	
	//XSELL LINKS
	string grumpyLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-grumpy/id534103553?mt=8";
	/// <summary>
	/// Each URL field is read by exactly one method, which carries the same name prefix.
	/// </summary>
	string maxwellLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-maxwell/id532913334?mt=8";
	string stanLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-stan-skeleton/id518739586?mt=8";
	string TBEfullLinkURL = "http://itunes.apple.com/us/app/talking-babies-everywhere/id415213602?mt=8";
	string francoLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-franco/id540856376?mt=8";
	string floydLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-floyd-yeti/id539373798?mt=8";
	string peepoLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-peepo-penguin/id539184824?mt=8";
	string maxineLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-maxine/id541236130?mt=8";
	string terranceLinkURL = "http://itunes.apple.com/us/app/talking-happy-pals-terrance/id541129975?mt=8";

	/// <summary>
	/// No setup is needed, because every URL is set in its field initializer.
	/// </summary>
	void Start () {
	
	}
	
	void Update () {
	}
	
	/// <summary>
	/// To add a link, pair a new URL field with a method like this one.
	/// </summary>
	public void floydLink()
	{
		Application.OpenURL(floydLinkURL);	
	}
	
	public void francoLink()
	{
		Application.OpenURL(francoLinkURL);	
	}
	
	public void stanLink()
	{
		Application.OpenURL(stanLinkURL);	
	}

	public void maxineLink()
	{
		Application.OpenURL(maxineLinkURL);	
	}

	public void terranceLink()
	{
		Application.OpenURL(terranceLinkURL);	
	}

	public void grumpyLink()
	{
		Application.OpenURL(grumpyLinkURL);	
	}
	
	public void peepoLink()
	{
		Application.OpenURL(peepoLinkURL);	
	}
	
	public void maxwellLink()
	{
		Application.OpenURL(maxwellLinkURL);	
	}
	
	/// <summary>
	/// Works like the methods above and differs only in the field it opens.
	/// </summary>
	public void TBEfullLink()
	{
		Application.OpenURL(TBEfullLinkURL);	
	}
}
