/*
 * Builds the store, ads, message box, timers and UI helpers from player command lines, runs
 * frames, then checks objects, saved preferences, the banner and the Output log. Engine.Reset
 * splits some tests into two starts, so the second start shows what survives in PlayerPrefs. Every
 * path other than RaiseSuccess is expected to leave no product owned and PlayerPrefs empty.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// 001_AnimationOrTween's purchases, ads, analytics and UI helpers, set up and run through the
// player as a user would. Billing answers unpaid: only RaiseSuccess, the test's own call, pays.
public class AppTests : Scene
{
	// The store: purchases, their listener, the pack prompts, ads and the message box.
	private InAppPurchasingManager Store(params string[] more)
	{
		// The product list is given in the order action, keyboard, photo; the pack prompt test
		// depends on this when it checks ProductPurchased(i) after the Action, Keyboard and Photo
		// buttons.
		Play("new App", "add App InAppPurchasingManager", "add App IABTordarelAndroidEventListener", "add App StorePurchase",
			"add App AdManager", "add App MessageManager", "set App InAppPurchasingManager.m_AndroidProductIDs action;keyboard;photo");
		// The extra lines run before the two frames, so the fields they set are already in place
		// when those frames run.
		Play(more);
		Play("frames 2");
		return Find("App").GetComponent<InAppPurchasingManager>();
	}

	private static void RaiseSuccess(string productId)
	{
		// Reads the private static delegate behind the success event and invokes it as billing
		// would. If nothing has subscribed, the field holds null and the call throws, so the
		// listener that Store adds has to be present.
		FieldInfo field = typeof(IABAndroidManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
		((Action<string, string>)field.GetValue(null))(productId, "token");
	}

	private bool Active(string name) { return Find(name).activeSelf; }

	/// <summary>
	/// The reminder is looked up as a child of X's transform, not by a scene-wide name.
	/// </summary>
	private bool Reminder() { return Find("X").transform.Find("ReminderGameObject").gameObject.activeSelf; }

	/// <summary>
	/// Counts matches by splitting: "a x a" split on "a" gives three pieces, so the count is two;
	/// overlapping matches count only once.
	/// </summary>
	private int Count(string text) { return Output.Split(text).Length - 1; }

	[Fact]
	public void NoPlayerCommandGrantsAPurchase()
	{
		// With m_PurchaseRequired off, each line below tries to grant keyboard from the player's
		// side.
		InAppPurchasingManager store = Store("set App InAppPurchasingManager.m_PurchaseRequired false");
		Play("get App InAppPurchasingManager.VerifyPurchase keyboard", "send App purchaseSucceededEvent keyboard",
			"get App IABTordarelAndroidEventListener.purchaseSucceededEvent keyboard token", "get - PlayerPrefs.SetInt keyboard 1", "frames 1");

		// The refusal text must appear five times, and none of the attempts may leave a purchase
		// or any saved preference behind.
		Assert.Equal(5, Count("grants purchases; the player leaves it to billing"));
		Assert.False(store.AnyProductPurchased());
		Assert.Empty(PlayerPrefs.All);
	}

	[Fact]
	public void PackPromptsAskBillingWhichAnswersUnpaidAndRestoresNothing()
	{
		InAppPurchasingManager store = Store();
		string[] packs = { "Action", "Keyboard", "Photo" };
		// Index i follows the product order set in Store, so ProductPurchased(i) checks the pack
		// that was just prompted.
		for (int i = 0; i < 3; i++)
		{
			Play("send App buy" + packs[i] + "Pack01");
			Assert.True(Active("messageObject"));
			// The box shows while the request is pending and is gone one frame later, once billing
			// has answered.
			Assert.Equal("Purchasing..", Find("messageLabel").GetComponent<UILabel>().text);
			Play("frames 1");
			Assert.False(Active("messageObject"));
			Assert.False(store.ProductPurchased(i));
			Assert.Contains(packs[i].ToLowerInvariant() + "Pack01StorePurchasePrompt { timed=YES }", Output);
		}
		Assert.Contains("purchaseFailedEvent: photo, payload: ", Output);
		Play("send App restorePurchases", "frames 1");
		Assert.Contains("transactionsRestoredEvent", Output);
		Assert.False(store.AnyProductPurchased());
		Assert.Empty(PlayerPrefs.All);
	}

	[Fact]
	public void SuccessVerifiesAndASavedPurchaseTurnsAdsOffOnTheNextStart()
	{
		InAppPurchasingManager store = Store();
		// A fresh store with nothing bought starts with the banner shown.
		Assert.Equal(AdMobBannerState.Shown, AdMobAndroid.banner);
		Play("send App buyKeyboardPack01");
		RaiseSuccess("keyboard");
		// Kept so the second start can prove that no new request for keyboard was sent.
		int asked = Count("purchase of \"keyboard\"");
		Assert.False(Active("messageObject"));
		Assert.True(store.ProductPurchased(InAppPurchasingManager.ProductType.pack_01));
		Assert.Equal(1, PlayerPrefs.GetInt("keyboard"));

		// The scene is cleared but the saved keyboard purchase remains, so the second Store starts
		// owning a product, with ads off and AdObject inactive.
		Engine.Reset();
		store = Store();
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Assert.False(Active("AdObject"));
		Assert.True(store.AnyProductPurchased());
		Play("get App InAppPurchasingManager.PurchaseIfNecessary 1");
		Assert.Contains("Already purchased", Output);
		Assert.Equal(asked, Count("purchase of \"keyboard\""));
	}

	[Fact]
	public void EvenTheTestProductFailsAndAnUnknownProductIsNeverKept()
	{
		InAppPurchasingManager store = Store("set App InAppPurchasingManager.m_TestAndroidPurchasing true");
		Play("send App buyActionPack01", "frames 1");
		Assert.Contains("purchaseFailedEvent: android.test.purchased", Output);
		// A success for a product that is not in the list must not be recorded.
		RaiseSuccess("android.test.purchased");
		Assert.False(store.AnyProductPurchased());
		Assert.Empty(PlayerPrefs.All);
	}

	[Fact]
	public void KeyTapPlaysItsSoundAndCallsBackItsIndexWhileLockedKeysOfferThePurchase()
	{
		// Seven keys sit two units apart, at x = i*2-6, so from -6 to 6, in front of the camera at
		// z=-10; each key gets its own spot to tap.
		Store("new cam", "add cam Camera", "set cam Transform.position 0,0,-10", "new Keys", "add Keys ButtonManager");
		string keys = "";
		for (int i = 0; i < 7; i++)
		{
			Play("new k" + i, "add k" + i + " buttonTarget", "add k" + i + " AudioSource", "add k" + i + " Collider",
				"set k" + i + " AudioSource.clip note" + i, "set k" + i + " Transform.position " + (i * 2 - 6) + ",0,0");
			keys += (i == 0 ? "" : ";") + "k" + i;
		}
		Play("set Keys ButtonManager.m_Buttons " + keys);
		int hit = -1;
		// The callback keeps the last index reported, so -1 means no key has answered yet.
		ButtonManager.Instance.SetButtonHitCallback(delegate(int index) { hit = index; });

		Play("tap k5", "frames 2", "tap k5", "frames 2 0.2");    // the first 0.15 s of touch are a bounce
		// Neither of the first two taps may call back. The third, after the bounce, reports index
		// 5 and plays k5's clip.
		Assert.Equal(-1, hit);
		Play("tap k5", "frames 2");
		Assert.Equal(5, hit);
		Assert.True(Find("k5").audio.m_playing);

		// k6 is locked: its taps must leave the callback at 5, play nothing, and offer the action
		// purchase instead.
		Play("tap k6", "frames 2 0.2", "tap k6", "frames 1 0.2");
		Assert.Equal(5, hit);
		Assert.False(Find("k6").audio.m_playing);
		Assert.Contains("About to purchase action", Output);
	}

	[Fact]
	public void AdsTurnOnHideAndOffWhileTheShifterMovesAsideAndBack()
	{
		// The panel starts at y=500. With ads on it moves down 192 to y=308, and it returns to 500
		// once ads are off.
		Play("new Ads", "add Ads AdManager", "new Panel", "add Panel AdShifter", "set Panel Transform.localPosition 10,500,0", "frames 1");
		AdManager ads = AdManager.Instance;
		ads.TurnOnAds();
		Play("frames 1");
		Assert.Equal(new Vector3(10, 308, 0), Find("Panel").transform.localPosition);
		ads.HideAds(true);
		Assert.Equal(AdMobBannerState.Hidden, AdMobAndroid.banner);
		ads.TurnOffAds();
		ads.HideAds(false);    // dropped: there is no banner
		Play("frames 1");
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Assert.False(Active("AdObject"));
		Assert.Equal(new Vector3(10, 500, 0), Find("Panel").transform.localPosition);
	}

	[Fact]
	public void ButtonEventsLinksAndTheCrossSellViewSwitchingAdsOffAndOn()
	{
		// The cross-sell links, analytics events and the app-key setup all run on top of the store
		// scene.
		Store("add App ModeManager", "add App Manager6W", "add App flurryEvents", "add App XsellLinks", "set App Manager6W.AppKey KEY");
		Assert.Contains("[SWavesUnity] initialized with app key \"KEY\"", Output);
		foreach (string name in new[] { "Franco", "Peepo", "Grumpy", "Terrance", "Stan", "Maxwell", "Maxine", "Floyd", "TBEfull" })
		{
			// Each name sends xsellNAME and then a link message made from the name with its first
			// letter lower-cased, so Franco gives francoLink. TBEfull keeps its case and gives
			// TBEfullLink.
			Play("send App xsell" + name, "send App " + (name == "TBEfull" ? name : char.ToLowerInvariant(name[0]) + name.Substring(1)) + "Link");
			Assert.Contains("event: xsell" + name + "Touched { timed=YES }", Output);
		}
		Play("send App RecordEventInfoButton", "send App RecordEventFacebookButton", "send App RecordEventBabieseverywhereLogo");
		Assert.Contains("event: BabieseverywhereLogoTouched { timed=YES }", Output);
		// There must be exactly nine store-page openings, one for each cross-sell name.
		Assert.Equal(9, Count("[Application] OpenURL http://itunes.apple.com/us/app/"));

		// Opening the cross-sell view turns the banner off for one frame; while nothing is bought,
		// the next frame shows it again.
		Play("send App SW_XSELL", "frames 1");
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Play("frames 1");
		Assert.Equal(AdMobBannerState.Shown, AdMobAndroid.banner);

		// After that success, the cross-sell view is opened again and the banner must still be off
		// two frames later.
		RaiseSuccess("photo");    // once bought, closing the view leaves ads off
		Play("send App SW_XSELL", "frames 2");
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
	}

	/// <summary>
	/// Writes six keys per prefix, so the timers read a whole date and time.
	/// </summary>
	private static void Stamp(string prefix, DateTime t)
	{
		PlayerPrefs.SetInt(prefix + "Time Stamp Seconds", t.Second);
		PlayerPrefs.SetInt(prefix + "Time Stamp Minute", t.Minute);
		PlayerPrefs.SetInt(prefix + "Time Stamp Hour", t.Hour);
		PlayerPrefs.SetInt(prefix + "Date Stamp Day", t.Day);
		PlayerPrefs.SetInt(prefix + "Date Stamp Month", t.Month);
		PlayerPrefs.SetInt(prefix + "Date Stamp Year", t.Year);
	}

	[Fact]
	public void TimersShowTheOverlayAndReminderWhenTheSavedTimeComesAndSaveTheNext()
	{
		// The main timer's stamp is in the past, so its check is due at once. The cross-sell stamp
		// is a year ahead, so its reminder must stay hidden.
		Stamp("", new DateTime(2020, 6, 15, 13, 13, 13));
		Stamp("Xsell ", new DateTime(DateTime.Now.Year + 1, 6, 15, 13, 13, 13));
		Play("new T", "add T CheckTime6W", "set T CheckTime6W.durationCheckHour 2",
			"new X", "add X CheckTimeXsell", "set X CheckTimeXsell.durationCheckMin 30", "play", "active X/ReminderGameObject false", "frames 3");
		Assert.Equal(1, Count("showing the cross-sell overlay"));
		DateTime next = Find("T").GetComponent<CheckTime6W>().proxyTime;
		// durationCheckHour 2 puts the next check 120 minutes away; the one-minute window allows
		// for time passing during the frames.
		Assert.InRange(next - DateTime.Now, TimeSpan.FromMinutes(119), TimeSpan.FromMinutes(120));
		// Only the time of day is compared, as seconds since midnight: 15:30:20 gives 55820 on
		// both sides.
		Assert.Equal(next.Hour * 3600 + next.Minute * 60 + next.Second,
			PlayerPrefs.GetInt("Time Stamp Hour") * 3600 + PlayerPrefs.GetInt("Time Stamp Minute") * 60 + PlayerPrefs.GetInt("Time Stamp Seconds"));
		Assert.False(Reminder());

		// Now the cross-sell stamp is in the past. After the reset only that timer runs; it shows
		// the reminder and saves a time 30 minutes ahead.
		Stamp("Xsell ", new DateTime(2020, 6, 15, 13, 13, 13));
		Engine.Reset();
		Play("new X", "add X CheckTimeXsell", "set X CheckTimeXsell.durationCheckMin 30", "play", "active X/ReminderGameObject false", "frames 1");
		Assert.True(Reminder());
		next = Find("X").GetComponent<CheckTimeXsell>().proxyTime;
		Assert.InRange(next - DateTime.Now, TimeSpan.FromMinutes(29), TimeSpan.FromMinutes(30));
		Assert.Equal(next.Minute, PlayerPrefs.GetInt("Xsell Time Stamp Minute"));
	}

	[Fact]
	public void MessagesShowForFramesWaitTheirTurnAndCallTheButtonBack()
	{
		Play("new M", "add M MessageManager", "new ML", "add ML UILabel", "set M MessageManager.messageLabel ML",
			"new BL", "add BL UILabel", "set M MessageManager.buttonLabel BL", "frames 1");
		MessageManager messages = MessageManager.Instance;
		Assert.False(Active("messageObject"));
		// Busy is shown for 5 frames, and Next waits behind it for 2 frames with its last argument
		// true. After 4 frames Busy is still up and the button's collider is off.
		Play("get M MessageManager.ShowMessage Busy 5", "get M MessageManager.ShowMessage Next 2 true", "frames 4");
		Assert.Equal("Busy", Find("ML").GetComponent<UILabel>().text);
		Assert.False(Find("buttonObject").collider.enabled);
		// The fifth frame switches to Next, which is gone two frames later.
		Play("frames 1");
		Assert.True(Active("messageObject"));
		Assert.Equal("Next", Find("ML").GetComponent<UILabel>().text);
		Play("frames 2");
		Assert.False(Active("messageObject"));

		GameObject clicked = null;
		// A message with a button turns its collider on, sets its label, and hands the clicked
		// object to the callback.
		messages.ShowMessageWithButton("Out of gear", "OK", delegate(GameObject go) { clicked = go; });
		Assert.True(Find("buttonObject").collider.enabled);
		Assert.Equal("OK", Find("BL").GetComponent<UILabel>().text);
		Play("send buttonObject OnClick");
		Assert.Same(Find("buttonObject"), clicked);
		messages.HideMessage();
		Assert.False(Active("messageObject"));
	}

	[Fact]
	public void UiHelpersScaleShiftCloseAndPlaceTheShadow()
	{
		Play("new L", "add L LoadingScreenManager", "new S", "add S AspectScaler", "set S AspectScaler.m_iPhone5Scale 1.2,1.2,1",
			"new H", "add H AspectShifter", "set H Transform.localPosition 50,0,0", "new LED", "add LED LEDflashManager",
			"new Win", "new Close Win", "add Close UICloseButton", "set Close UICloseButton.target Win",
			"new A", "new Exit", "add Exit UI_ExitButton", "set Exit UI_ExitButton.targets A;LED",
			"new Body", "set Body Transform.position 1,0,2", "set Body Transform.rotation 0,90,0", "add Body DeviceQualitySettings",
			"new Shadow Body", "add Shadow BlobShadowController", "frames 2");
		LoadingScreenManager.Instance.SetLoadingScreenActive(false);
		Assert.False(Active("m_goLoadingScreen"));
		Assert.Equal(new Vector3(1.2f, 1.2f, 1), Find("S").transform.localScale);
		// H starts at x=50 and must end at x=-50.
		Assert.Equal(new Vector3(-50, 0, 0), Find("H").transform.localPosition);
		Assert.Null(Find("LedUIphotoTarget"));
		Assert.False(Active("swapCameraUImenuTarget"));
		Play("send Close OnClick", "send Exit OnClick", "show Shadow");
		Assert.False(Active("Win") || Active("A") || Active("LED"));
		// The shadow keeps the body's x of 1 and z of 2, and keeps the body's 90-degree turn about
		// y with 90 degrees about x.
		Assert.Contains("position=(1, 8.247, 2)" + Environment.NewLine + "rotation=(90, 90, 0)", Output);
	}
}
