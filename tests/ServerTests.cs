/*
 * Runs the login flow against an in-process GameServer: each test starts the server on a free
 * loopback port, and Game builds the App object with its managers, runs any extra setup lines
 * before play, and hands the server address in a page URL. Tests then play frames and check
 * LoginManager's state, the loading screen, ads, PlayerPrefs and the request lines logged to
 * Output. PlayerPrefs live in Scene's temporary folder, so a saved user id lasts across Game calls
 * within one test. Dispose stops the server and clears the platform and reachability variables.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// The server login (AppManager, LoginManager, WWWManager, TableUtils) against the game server
// stand-in, started in-process on a free port for each test. The game is pointed at it only
// through its own settings: the page URL's hostname, and http for the test path in FlashPlayer.
public class ServerTests : Scene
{
	private readonly int m_port;
	private readonly GameServer m_server;

	public ServerTests()
	{
		// Binding to port 0 lets the system pick a free port; the listener is stopped at once so
		// GameServer can bind the same number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		m_port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		m_server = GameServer.Start(m_port);
		// FlashPlayer makes the server address use http; without it the address is https.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "FlashPlayer");
		// No Facebook session or listener left over from other tests.
		const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
		// Both fields are private statics, so they are cleared by reflection; GetField returns
		// null for a missing name, and SetValue on that null throws.
		typeof(FacebookAndroid).GetField("s_accessToken", statics).SetValue(null, null);
		typeof(FacebookManager).GetField("loginSucceededEvent", statics).SetValue(null, null);
	}

	public override void Dispose()
	{
		// Stop is called here even when a test already stopped the server itself.
		m_server.Stop();
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Environment.SetEnvironmentVariable("INTERNET_REACHABILITY", null);
		base.Dispose();
	}

	// The login scene, loaded and pointed at the server by its page URL (a fresh scene each call).
	private LoginManager Game(params string[] more)
	{
		// Engine.Reset discards the previous App, so each call starts a new login, while the
		// PlayerPrefs saved so far stay.
		Engine.Reset();
		Play("new App", "add App AppManager", "add App WWWManager", "add App LoginManager", "add App LoadingScreenManager",
			"add App AdManager", "new Loading", "active Loading false", "set App LoadingScreenManager.m_goLoadingScreen Loading");
		// Extra lines run before play, so fields they set are in place when the managers start.
		Play(more);
		Play("play", "send App SetPageURL \"page?hostname=127.0.0.1:" + m_port + "\"");
		return Find("App").GetComponent<LoginManager>();
	}

	private bool Loading { get { return Find("Loading").activeSelf; } }

	/// <summary>
	/// Splitting on n occurrences gives n + 1 pieces, so this counts non-overlapping occurrences of
	/// text in Output.
	/// </summary>
	private int Count(string text) { return Output.Split(text).Length - 1; }

	[Fact]
	public void StartUpLogsInByDeviceIdBehindTheLoadingScreenAndKeepsTheReply()
	{
		LoginManager login = Game();
		Play("frames 1");
		// On the first frame the loading screen is up and the device-id post has gone out; sixty
		// frames give the reply time to arrive.
		Assert.True(Loading);
		Assert.False(login.IsReady);
		Assert.Contains("PostRequestInternal : strRequest = http://127.0.0.1:" + m_port + " data = cfuuid=" + login.DeviceID + "\n", Output);
		Play("frames 60");
		Assert.True(login.IsReady && !Loading);
		Assert.Equal("100001", login.UserID);
		Assert.Matches("^[0-9a-f]{32}$", login.SessionToken);
		Assert.Equal("", login.FacebookID);
		Assert.Equal(new[] { 10, 20 }, new[] { login.DailyRewardToday, login.DailyRewardTomorrow });
		Assert.False(login.FacebookLikesApp);
		Assert.Equal("100001", PlayerPrefs.GetString("uid"));
		// A fresh user gets ads: AdManager shows them and the AdObject is active.
		Assert.True(AdManager.Instance.ShowingAds && Find("AdObject").activeSelf);

		string session = login.SessionToken;
		// A second login with the saved uid gets the same user but a new session.
		login = Game();
		Play("frames 60");
		Assert.Equal("100001", login.UserID);
		Assert.NotEqual(session, login.SessionToken);
		Assert.Equal(0, login.DailyRewardToday);    // the day's reward came with the first login
	}

	[Fact]
	public void AdsGoOffForAPlayerTheServerSaysBoughtCurrencyUnlessForcedOn()
	{
		Game();
		Play("frames 60");
		// The purchase is recorded on the server, so only the next login sees it, reported as
		// purchased_currency=True.
		m_server.RecordCurrencyPurchase("100001");
		Game();
		Play("frames 60");
		Assert.Contains("purchased_currency=True", Output);
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Assert.False(AdManager.Instance.ShowingAds || Find("AdObject").activeSelf);

		// m_ForceAdsOn brings the banner back despite the purchase.
		Game("set App LoginManager.m_ForceAdsOn true");
		Play("frames 60");
		Assert.Equal(AdMobBannerState.Shown, AdMobAndroid.banner);
		Assert.True(AdManager.Instance.ShowingAds);
	}

	[Fact]
	public void LoginWithFacebookSendsTheSessionsTokenAndTheServerLinksTheFacebookId()
	{
		LoginManager login = Game("add App UploadManager");
		Play("frames 60", "send App LoginWithFacebook", "frames 60");
		Assert.True(FacebookAndroid.isSessionValid() && login.IsReady);
		Assert.Contains("data = cfuuid=" + login.DeviceID + "&access_token=" + FacebookAndroid.getAccessToken() + "\n", Output);
		Assert.Equal("100001", login.UserID);
		Assert.Matches("^[0-9]{15}$", login.FacebookID);

		// With the session open, the next one goes straight to the server.
		string facebookId = login.FacebookID;
		// With the Facebook session already valid, the second LoginWithFacebook skips the Facebook
		// login and only posts again, so "logged in" appears once and the post with an access
		// token twice.
		Play("send App LoginWithFacebook", "frames 60");
		Assert.Equal(1, Count("[Facebook] logged in"));
		Assert.Equal(2, Count("strRequest = " + AppManager.Server + " data = cfuuid=" + login.DeviceID + "&access_token="));
		Assert.Equal(facebookId, login.FacebookID);
	}

	[Fact]
	public void OfflineTheSavedUserIdIsReadyAtOnce()
	{
		Game();
		Play("frames 60");
		// m_TestNetworkUnavailable makes login ready after one frame with the uid saved by the
		// previous Game and no session token.
		LoginManager login = Game("set App LoginManager.m_TestNetworkUnavailable true");
		Play("frames 1");
		Assert.True(login.IsReady);
		Assert.Equal("100001", login.UserID);
		Assert.Equal("", login.SessionToken);

		// An unreachable network does the same; across the whole test only the first Game's
		// request is posted.
		Environment.SetEnvironmentVariable("INTERNET_REACHABILITY", "NotReachable");
		login = Game();
		Play("frames 1");
		Assert.True(login.IsReady && login.UserID == "100001");
		Assert.Equal(1, Count("PostRequestInternal : strRequest"));
	}

	[Fact]
	public void AServerErrorIsReadyWithTheOldValuesKept()
	{
		LoginManager login = Game("add App UploadManager");
		Play("frames 60");
		string session = login.SessionToken;
		// With the server stopped the post fails: the loading screen shows on the first frame, and
		// after the error LoginManager is ready again with uid, session, Facebook id and
		// tomorrow's reward unchanged.
		m_server.Stop();
		Play("send App LoginWithFacebook", "frames 1");
		Assert.True(Loading && !login.IsReady);
		Play("frames 60");
		Assert.Contains("UUIDResponseHandler : error = Connection refused", Output);
		Assert.True(login.IsReady && !Loading);
		Assert.Equal(new[] { "100001", session, "" }, new[] { login.UserID, login.SessionToken, login.FacebookID });
		Assert.Equal(20, login.DailyRewardTomorrow);
	}

	[Fact]
	public void RequestsAnswerTheirHandlersAndTheRepliesDecode()
	{
		Game();
		WWWManager www = WWWManager.Instance;
		string posted = null, got = null, missing = null;
		bool postError = true, getError = true, missingError = false;
		// PostRequest and GetRequest hand the reply text and an error flag to the delegate.
		www.PostRequest(AppManager.Server, "cfuuid=phone&access_token=t", delegate(string r, bool e) { posted = r; postError = e; });
		Play("frames 60");
		Hashtable user = www.GetServerResponseTable(posted);
		Assert.False(postError);
		Assert.Equal("100001", user["uid"]);

		www.GetRequest(AppManager.UserDataUrl("user/", (string)user["fb_id"]), delegate(string r, bool e) { got = r; getError = e; });
		// A user id the server doesn't know answers 404, passed to the handler as the status text
		// with the error flag set.
		www.GetRequest(AppManager.UserDataUrl("user/", "0"), delegate(string r, bool e) { missing = r; missingError = e; });
		Play("frames 60");
		Assert.False(getError);
		Assert.Equal(user["fb_id"], www.GetServerResponseTable(got)["fb_id"]);
		Assert.True(missingError);
		Assert.Equal("404 Not Found", missing);

		// The get command calls PostRequest with empty data and a handler named onLogin; the
		// server answers 400 and the call is logged.
		Play("get App WWWManager.PostRequest " + AppManager.Server + " \"\" onLogin", "frames 60");
		Assert.Contains("onLogin(400 Bad Request, true)", Output);

		// Replies may be URL-escaped, with + for a space; numbers come back as floats, and a
		// top-level array asked for as a table throws InvalidCastException.
		Assert.Equal(7f, www.GetServerResponseTable("%7B%22n%22%3A7%7D")["n"]);
		Assert.Equal(new ArrayList { 1f, "x y" }, www.GetRawServerResponseObject("[1,\"x+y\"]"));
		Assert.Equal(true, www.GetServerResponseObject("true"));
		Assert.Throws<InvalidCastException>(() => www.GetServerResponseTable("[1]"));
	}

	[Fact]
	public void ThePageUrlPointsTheGameAtTheServerAndTheUrlsFollow()
	{
		Game();
		// APIUrl and UserDataUrl append their paths to Server; the asset root follows
		// m_FacebookApp, here the prod assets.
		Assert.Equal("http://127.0.0.1:" + m_port, AppManager.Server);
		Assert.Equal("http://127.0.0.1:" + m_port + "/crazyfan/api/login", AppManager.APIUrl("login"));
		Assert.Equal("http://127.0.0.1:" + m_port + "/crazyfan/api/user/42", AppManager.UserDataUrl("user/", "42"));
		Assert.Equal("https://assets.example/crazyfan/assets/prod/", Find("App").GetComponent<AppManager>().AssetServerRoot);

		// Without the FlashPlayer platform the server is https; fbappid sets FacebookAppID and
		// STAGE picks the stage asset root.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Engine.Reset();
		Play("new App", "add App AppManager", "set App AppManager.m_FacebookApp STAGE", "play", "send App SetPageURL \"page?fbappid=7&hostname=h:1\"");
		Assert.Equal("https://h:1", AppManager.Server);
		Assert.Equal("7", AppManager.FacebookAppID);
		Assert.Equal("https://assets.example/crazyfan/assets/stage/", Find("App").GetComponent<AppManager>().AssetServerRoot);

		Engine.Reset();
		// With LOCAL and no page URL, Server keeps a built-in address.
		Play("new App", "add App AppManager", "set App AppManager.m_FacebookApp LOCAL", "play");
		Assert.Equal("https://api-server.example", AppManager.Server);    // stage's, as its asset root
	}

	[Fact]
	public void TableUtilsKeepTheirRules()
	{
		// MiniJSON decodes the numbers as floats, so "n" is 1f and "f" is 7.9f.
		Hashtable t = (Hashtable)MiniJSON.JsonDecode("{\"f\":7.9,\"n\":1,\"s\":\"7\",\"x\":\"7.5\",\"b\":true,\"z\":null,"
			+ "\"a\":[\"p\",\"q\"],\"i\":[1,\"2\",3.0],\"h\":{\"k\":1}}");
		TableUtils.SetInt(t, "n", 5);
		Assert.Equal(5f, t["n"]);    // kept as a float
		Assert.Equal(5f, TableUtils.GetFloat(t, "n"));
		TableUtils.SetInt(t, "z", 5);
		TableUtils.SetString(t, "new", "v");
		Assert.True(t["z"] == null && !t.ContainsKey("new"));    // only existing keys are set

		// GetInt truncates 7.9 to 7 and parses "7", but "7.5" as text throws FormatException;
		// GetFloat and GetBool don't parse text.
		Assert.Equal(7, TableUtils.GetInt(t, "f"));
		Assert.Equal(7, TableUtils.GetInt(t, "s"));    // text parsed where the cast fails
		Assert.Throws<FormatException>(() => TableUtils.GetInt(t, "x"));
		Assert.Throws<InvalidCastException>(() => TableUtils.GetFloat(t, "s"));
		Assert.Throws<InvalidCastException>(() => TableUtils.GetBool(t, "s"));
		Assert.Equal("5", TableUtils.GetString(t, "n"));
		Assert.Equal(new[] { "p", "q" }, TableUtils.GetStringArray(t, "a"));
		Assert.Throws<InvalidCastException>(() => TableUtils.GetStringArray(t, "i"));
		Assert.Equal(new[] { 1, 2, 3 }, TableUtils.GetIntArray(t, "i"));
		Assert.Equal(1f, TableUtils.GetHashtable(t, "h")["k"]);
		TableUtils.SetBool(t, "b", false);
		TableUtils.SetFloat(t, "s", 1.5f);
		TableUtils.SetString(t, "f", "w");
		Assert.Equal(new object[] { false, 1.5f, "w" }, new[] { t["b"], t["s"], t["f"] });

		// A missing key and a key holding null both give 0, false, "" or null.
		foreach (string key in new[] { "missing", "z" })
		{
			Assert.Equal(0f, TableUtils.GetFloat(t, key));
			Assert.Equal(0, TableUtils.GetInt(t, key));
			Assert.False(TableUtils.GetBool(t, key));
			Assert.Equal("", TableUtils.GetString(t, key));
			Assert.Null(TableUtils.GetStringArray(t, key));
			Assert.Null(TableUtils.GetIntArray(t, key));
			Assert.Null(TableUtils.GetHashtable(t, key));
		}
		// A null table gives 0 as well.
		Assert.Equal(0, TableUtils.GetInt(null, "n"));
	}
}
