/*
 * Runs the photo-mode and sharing components as one scene. SceneScript builds the camera,
 * character, managers, photo-mode objects, caption prefab, help and sharing UI. Photo loads that
 * script, adds one button object per name in Buttons, hides the roots that are out of play, starts
 * play and enters photo mode through the managers. Tests then click buttons, raise gestures and
 * send native callbacks by name, and check transforms, textures, files in the test folder and the
 * logged Output. The constructor exports PERSISTENT_DATA_PATH to the native environment for each
 * test, and Dispose empties it.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Photo mode and sharing (001_AnimationOrTween): the photo scene built through the player, photo
// mode entered as ModeManager does, UI buttons tapped (send X OnClick), gestures raised and the
// native plug-ins' replies sent by name, as the device would.
public class PhotoTests : Scene
{
	/// <summary>
	/// Each line is one player command, and Photo splits the script on newlines. A second name
	/// after new makes the object a child of that one (new MsgLabel Managers), which is how
	/// Caption's parts are later found by path, such as CaptionIcons/CaptionInput. Lists are
	/// semicolon-separated, and YtPost differs from FbPost in being set to the YOUTUBE upload
	/// target.
	/// </summary>
	private const string SceneScript = """
new MainCam
add MainCam Camera
add MainCam SmoothFollow
set MainCam Transform.position 0,2,-10
new Character
clip Character Idle1 5
clip Character Idle2 5
clip Character PoseA 60
clip Character PoseB 60
clip Character PoseC 60
set Character Transform.position 1,0,3
set Character Transform.localScale 2,2,2
set Character Transform.rotation 0,45,0
set MainCam SmoothFollow.target Character
new Managers
add Managers ModeManager
set Managers ModeManager.characterTarget Character
set Managers ModeManager.m_animClipIdle Idle1;Idle2
add Managers AdManager
add Managers InAppPurchasingManager
set Managers InAppPurchasingManager.m_AndroidProductIDs pack0;pack1;photopack
add Managers IABTordarelAndroidEventListener
add Managers MessageManager
add Managers FileManager
add Managers UploadManager
new MsgLabel Managers
add MsgLabel UILabel
set Managers MessageManager.messageLabel MsgLabel
new PhotoMode
set Managers ModeManager.photoModeTarget PhotoMode
new Placement PhotoMode
set Placement Transform.position 0,0,5
add Placement DraggableObject
add Placement Collider
new ARPlane PhotoMode
add ARPlane Renderer
set ARPlane Renderer.sharedMaterial ARMat
new PhotoPlane PhotoMode
add PhotoPlane Renderer
set PhotoPlane Renderer.sharedMaterial PhotoMat
new Backdrop PhotoMode
add Backdrop Collider
add Backdrop DeselectCaptions
set Backdrop Transform.localScale 100,100,1
set Backdrop Transform.position 0,0,40
add PhotoMode PhotoInteraction
set PhotoMode PhotoInteraction.characterTarget Character
set PhotoMode PhotoInteraction.CharacterPlacement Placement
set PhotoMode PhotoInteraction.ARtarget ARPlane
set PhotoMode PhotoInteraction.PhotoTarget PhotoPlane
set PhotoMode PhotoInteraction.idleAnims Idle1;Idle2
set PhotoMode PhotoInteraction.photoAnims PoseA;PoseB;PoseC
set Managers ModeManager.photoModeARTarget ARPlane
set Managers ModeManager.photoModePhotoTarget PhotoPlane
new PhotoUIRoot
add PhotoUIRoot PhotoUI
set Managers ModeManager.photoModeTargetUI PhotoUIRoot
new Captions PhotoUIRoot
set PhotoUIRoot PhotoUI.FloatingMessageRoot Captions
new Prefabs
new Caption Prefabs
add Caption FloatingCaption
add Caption UIPinchScale
add Caption UI_PinchRotate
add Caption UIFingerDrag
new CaptionLabel Caption
add CaptionLabel UILabel
new CaptionIcons Caption
new CaptionInput CaptionIcons
add CaptionInput UIInput
set Caption FloatingCaption.label CaptionLabel
set Caption FloatingCaption.icons CaptionIcons
set Caption UIPinchScale.target Caption
set Caption UI_PinchRotate.target Caption
set Caption UIFingerDrag.target Caption
set Caption FloatingCaption.colors 1,1,1;1,0,0;0,0,1
set PhotoUIRoot PhotoUI.FloatingMessagePrefab Caption
new Help
add Help UI_PhotoUIToggle
new BtnCloseHelp Help
add BtnCloseHelp UICloseButton
set BtnCloseHelp UICloseButton.target Help
new Sharing
add Sharing SharingUI
new ShareTex Sharing
add ShareTex UITexture
set Sharing SharingUI.m_UITex ShareTex
new FbTex Sharing
add FbTex UITexture
set Sharing SharingUI.MessageTex FbTex
new Progress Sharing
add Progress UploadProgressBar
new Slider Progress
add Slider UISlider
set Progress UploadProgressBar.slider Slider
set Sharing SharingUI.progressBar Progress
new FbPost Sharing
add FbPost UploadButton
new FbText FbPost
add FbText UILabel
set FbText UILabel.text "Look at this"
set FbPost UploadButton.inputField FbText
new YtPost Sharing
add YtPost UploadButton
set YtPost UploadButton.uploadTarget YOUTUBE
new YtTitle YtPost
add YtTitle UILabel
set YtTitle UILabel.text "My video"
set YtPost UploadButton.inputField YtTitle
set YtPost UploadButton.inputField2 YtTitle
""";

	// The native album save reads the folder from the process's own environment, which .NET's
	// SetEnvironmentVariable does not change: set there too, as a real launch would.
	[DllImport("libc.so.6")] private static extern int setenv(string name, string value, int overwrite);

	/// <summary>
	/// xUnit builds a new instance for every test, so each test exports its own Folder before any
	/// scene runs.
	/// </summary>
	public PhotoTests() { setenv("PERSISTENT_DATA_PATH", Folder, 1); }

	/// <summary>
	/// The variable is emptied after the base teardown, because both the .NET and the native copies
	/// belong to the whole process.
	/// </summary>
	public override void Dispose() { base.Dispose(); setenv("PERSISTENT_DATA_PATH", "", 1); }

	/// <summary>
	/// Each name becomes a child of PhotoUIRoot carrying the component UI_ plus that name, so
	/// Click(name) sends OnClick to that button's handler.
	/// </summary>
	private static readonly string[] Buttons = { "AddCaptionButton", "CameraOnOffButton", "CameraOnOffButtonAfterPhoto", "EnableCameraButton",
		"ExitButton", "NextPoseButton", "PromptForPhotoButton", "ResetPhotoModeButton", "ShowImageChooser", "SwapCameraButton", "TakePhotoButton" };

	// The scene loaded (the photo objects and the prefab's holder hidden, as out of play), then
	// photo mode entered, three frames in.
	private void Photo(bool enter = true)
	{
		Play(SceneScript.Split('\n'));
		foreach (string b in Buttons) Play("new " + b + " PhotoUIRoot", "add " + b + " UI_" + b);
		// The roots are deactivated before play. The prop targets are nulled, and ExitButton is
		// pointed at ImageChooser, which a later test sees it close. Two frames let start-up
		// finish.
		Play("active PhotoMode false", "active PhotoUIRoot false", "active Prefabs false", "active Help false", "play",
			"set PhotoMode PhotoInteraction.characterPropTarget null", "set Managers ModeManager.characterPropTarget null",
			"set ExitButton UI_ExitButton.targets ImageChooser", "frames 2");
		// photoModeOn is sent to the managers and three frames let the mode settle; Photo(false)
		// leaves the scene outside photo mode.
		if (enter) Play("send Managers photoModeOn", "frames 3");
	}

	private T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	private bool On(string name) { return Find(name).activeSelf; }
	private void Click(string button) { Play("send " + button + " OnClick"); }
	/// <summary>
	/// Describes a renderer's main texture as its name, a space and its size, or null when there is
	/// none. An unnamed texture gives a leading space, as in " 64x32".
	/// </summary>
	private string Texture(string name) { Texture t = Get<Renderer>(name).sharedMaterial.mainTexture; return t == null ? null : t.name + " " + t.width + "x" + t.height; }
	/// <summary>
	/// A caption counts as selected when its CaptionIcons child is active.
	/// </summary>
	private static bool Icons(GameObject caption) { return caption.transform.Find("CaptionIcons").gameObject.activeSelf; }
	/// <summary>
	/// Only enabled is checked here, not weight.
	/// </summary>
	private bool Playing(string clip) { return Find("Character").animation[clip].enabled; }
	private UploadManager Upload { get { return Get<UploadManager>("Managers"); } }

	// The screen point of a world point, as the gesture plug-in would report a finger there.
	private static string At(Vector3 world)
	{
		// The main camera converts the point, and the coordinates are printed with the invariant
		// culture so a comma decimal separator cannot split them.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return p.x.ToString(CultureInfo.InvariantCulture) + "," + p.y.ToString(CultureInfo.InvariantCulture);
	}

	private GameObject AddCaption(string name)
	{
		Click("AddCaptionButton");
		// Clones arrive named Caption(Clone), so each is renamed at once to keep several captions
		// apart for Find; the two frames let the new caption set itself up.
		Play("frames 2", "set \"Caption(Clone)\" GameObject.name " + name);
		return Find(name);
	}

	private void Grab()
	{
		Click("TakePhotoButton");
		// Six frames are enough for the grab to be written and loaded, as the screen-grab test
		// checks.
		Play("frames 6");
	}

	[Fact]
	public void PhotoModeOnPlacesAndPosesTheCharacterAndOffPutsItBack()
	{
		Photo(false);
		// The character is parented to a Stage at z=10 and then placed at world (1,0,3), so
		// leaving photo mode can be checked for restoring the parent, the world position and the
		// 45° turn from the scene.
		Play("new Stage", "set Stage Transform.position 0,0,10", "set Character Transform.parent Stage", "set Character Transform.position 1,0,3",
			"send Managers photoModeOn", "frames 3");
		GameObject caption = AddCaption("Cap");
		Transform character = Find("Character").transform;
		// In photo mode the character hangs under Placement with its scale of 2 kept and its local
		// rotation cleared, camera follow is off, and the first pose plays.
		Assert.Equal("Placement", character.parent.gameObject.name);
		Assert.Equal(new Vector3(2, 2, 2), character.localScale);
		Assert.Equal(Quaternion.identity, character.localRotation);
		Assert.True(!Get<SmoothFollow>("MainCam").enabled && Playing("PoseA"));

		Play("send Managers photoModeOff", "frames 1");
		Assert.True(character.parent == Find("Stage").transform && character.position == new Vector3(1, 0, 3));
		Assert.Equal(45f, character.rotation.eulerAngles.y, 3);
		// Leaving photo mode hides the caption, and entering again shows the same caption object.
		Assert.True(Get<SmoothFollow>("MainCam").enabled && !caption.activeSelf);

		Play("send Managers photoModeOn", "frames 1");
		Assert.True(caption.activeSelf);
	}

	[Fact]
	public void NextPoseWrapsAndHoldsWhileIdlesComeOnlyUnfrozen()
	{
		Photo();
		// After the first pose, three clicks step A→B→C→A, giving four anim lines in all. Carriage
		// returns are dropped so the match works with either line ending.
		for (int i = 0; i < 3; i++) { Click("NextPoseButton"); Play("frames 1"); }
		Assert.Contains("anim=PoseA\nanim=PoseB\nanim=PoseC\nanim=PoseA\n", Output.Replace("\r", ""));
		// While frozen, 400 frames bring back no idle; after Freeze(false), 330 frames do.
		Play("frames 400");
		Assert.True(Playing("PoseA"));
		Assert.False(Playing("Idle1") || Playing("Idle2"));

		Get<PhotoInteraction>("PhotoMode").Freeze(false);
		Play("frames 330");
		Assert.True(Playing("Idle1") || Playing("Idle2"));
	}

	[Fact]
	public void CameraTogglesSwapsEnablesAndSwitchesOffAfterItsDelay()
	{
		Photo();
		// Before the toggle the environment shows, the swap menu is hidden, the AR plane does not
		// render and fog is on. The toggle reverses each of these and shows the upload UI.
		Assert.True(On("envOnOffTarget") && !On("photoSwapUItarget") && !Get<Renderer>("ARPlane").enabled && RenderSettings.fog);
		Click("CameraOnOffButton");
		Assert.True(!On("envOnOffTarget") && On("photoUploadUItarget") && Get<Renderer>("ARPlane").enabled && !RenderSettings.fog);

		Click("SwapCameraButton");
		// Swapping puts the front camera's 640x480 texture on the AR plane.
		Assert.Equal("AR front camera 640x480", Texture("ARPlane"));
		Click("EnableCameraButton");
		Assert.Contains("capturing from the front camera (High preset)", Output);

		// After PHOTOcameraOff the AR plane stays on for four frames, and by the sixth it is
		// hidden and the environment is back.
		Play("send PhotoMode PHOTOcameraOff", "frames 4");
		Assert.True(On("ARPlane"));
		Play("frames 2");
		Assert.True(!On("ARPlane") && On("envOnOffTarget"));
	}

	[Fact]
	public void CharacterSizesAndBackgroundDistancesStepRound()
	{
		Photo();
		// Each list holds two entries. One PHOTOcharacterBigSmall and one PHOTOzoomARbg move to
		// the second entry, and a second send wraps back to the first.
		Play("set PhotoMode PhotoInteraction.CHARscale 1,1,1;3,3,3", "set PhotoMode PhotoInteraction.CHARposition 0,0,5;0,-1,5",
			"set PhotoMode PhotoInteraction.ARposition 0,0,20;0,0,30", "send PhotoMode PHOTOcharacterBigSmall", "send PhotoMode PHOTOzoomARbg");
		Assert.Equal(new Vector3(3, 3, 3), Find("Character").transform.localScale);
		Assert.Equal(new Vector3(0, -1, 5), Find("Character").transform.position);
		Assert.Equal(new Vector3(0, 0, 30), Find("ARPlane").transform.position);
		Play("send PhotoMode PHOTOcharacterBigSmall", "send PhotoMode PHOTOzoomARbg");
		Assert.Equal(Vector3.one, Find("Character").transform.localScale);
		Assert.Equal(new Vector3(0, 0, 20), Find("ARPlane").transform.position);
	}

	[Fact]
	public void WebcamLedManagerAndCamSpaceSwitcherFollowTheirDevicesAndCameras()
	{
		Photo();
		// WebcamTexturePlain starts on the back camera at 640x480. Each CameraSwap puts the other
		// camera's texture on CamPlane and stops the old one, and a second swap returns to the
		// back camera.
		Play("new CamPlane", "add CamPlane Renderer", "set CamPlane Renderer.sharedMaterial CamMat", "new Webcam", "add Webcam WebcamTexturePlain",
			"set Webcam WebcamTexturePlain.ARtarget CamPlane", "frames 1");
		Assert.Equal("Back Camera 640x480", Texture("CamPlane"));
		WebCamTexture back = (WebCamTexture)Get<Renderer>("CamPlane").sharedMaterial.mainTexture;
		Play("send Webcam CameraSwap", "frames 2");
		WebCamTexture front = (WebCamTexture)Get<Renderer>("CamPlane").sharedMaterial.mainTexture;
		Assert.Equal("Front Camera", front.name);
		Assert.True(front.isPlaying && !back.isPlaying);
		Play("send Webcam CameraSwap", "frames 2");
		Assert.Equal("Back Camera 640x480", Texture("CamPlane"));

		// With LEDflashManager added, the swap menu is hidden and no LED target is found.
		// PHOTOcameraToggle shows the swap menu, but the next frame hides it again.
		Play("add PhotoMode LEDflashManager", "set PhotoMode LEDflashManager.LedUIphotoTarget photoLEDflashUItarget",
			"set PhotoMode LEDflashManager.swapCameraUImenuTarget photoSwapUItarget", "frames 1");
		Assert.True(!On("photoSwapUItarget") && Find("photoLEDflashUItarget") == null);
		Play("send PhotoMode PHOTOcameraToggle");
		Assert.True(On("photoSwapUItarget"));
		Play("frames 1");
		Assert.False(On("photoSwapUItarget"));

		// Bubble sits 4 units in front of a second camera at x=100, rolled 30° about z. With
		// m_sourceCam null, Anchor is placed m_depth (2) in front of the main camera and takes the
		// bubble's 30° roll.
		Play("new UICam", "add UICam Camera", "set UICam Transform.position 100,0,0", "new Bubble UICam", "set Bubble Transform.localPosition 0,0,4",
			"set Bubble Transform.localEulerAngles 0,0,30", "new Anchor", "add Anchor CamSpaceSwitcher", "set Anchor CamSpaceSwitcher.m_source Bubble",
			"set Anchor CamSpaceSwitcher.m_target Anchor", "set Anchor CamSpaceSwitcher.m_sourceCam null", "set Anchor CamSpaceSwitcher.m_depth 2", "frames 1");
		Transform cam = Find("MainCam").transform, anchor = Find("Anchor").transform;
		Assert.True((cam.position + cam.forward * 2f - anchor.position).magnitude < 1e-3f);
		Assert.Equal(30f, anchor.rotation.eulerAngles.z, 2);
	}

	[Fact]
	public void ChosenImageShowsOnThePhotoPlaneTurnedIfLandscapeAndABadPathFallsBackToTheCamera()
	{
		Photo();
		// ShowImageChooser opens the chooser, and PromptForPhotoButton closes it while logging the
		// native photo prompt.
		Click("ShowImageChooser");
		Assert.True(On("ImageChooser"));
		Click("PromptForPhotoButton");
		Assert.False(On("ImageChooser"));
		Assert.Contains("photo prompt \"Crazy Fan\"", Output);

		string wide = Path.Combine(Folder, "wide.png"), tall = Path.Combine(Folder, "tall.png");
		// BlankPng builds plain images: 64x32 is wider than tall, and 30x60 is taller than wide.
		File.WriteAllBytes(wide, WWW.BlankPng(64, 32));
		File.WriteAllBytes(tall, WWW.BlankPng(30, 60));
		// A landscape image turns the photo plane 90° about y and a portrait one leaves it at 0.
		// The photo plane then renders in place of the AR plane.
		Play("send PhotoUIRoot OnChooseImage " + wide, "frames 2");
		Assert.Equal(" 64x32", Texture("PhotoPlane"));
		Assert.Equal(90f, Find("PhotoPlane").transform.localEulerAngles.y, 3);
		Assert.True(Get<Renderer>("PhotoPlane").enabled && !Get<Renderer>("ARPlane").enabled);
		Play("send PhotoUIRoot OnChooseImage " + tall, "frames 2");
		Assert.Equal(0f, Find("PhotoPlane").transform.localEulerAngles.y, 3);

		// A missing file logs the load failure, clears the texture and falls back to the AR plane.
		Play("send PhotoUIRoot OnChooseImage " + Folder + "/none.png", "frames 2");
		Assert.Contains("Failed to load screen grab texture: Couldn't open file", Output);
		Assert.Null(Texture("PhotoPlane"));
		Assert.True(!Get<Renderer>("PhotoPlane").enabled && Get<Renderer>("ARPlane").enabled);
	}

	[Fact]
	public void OnAnIPhoneTheImageOrientationComesFromTheNativeLookup()
	{
		Photo();
		// A JPEG whose EXIF data says it is turned right (6), then its frame header (640x480).
		byte[] jpeg = Convert.FromHexString("FFD8FFE1001E457869660000" + "4D4D002A00000008" + "0001011200030000000100060000" + "FFC0000B0801E0028001011100FFD9");
		string path = Path.Combine(Folder, "turned.jpg");
		File.WriteAllBytes(path, jpeg);
		// UNITY_PLATFORM makes the player act as an iPhone, so the orientation goes through the
		// native lookup; finally resets it even if the commands throw.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
		try { Play("send PhotoUIRoot OnChooseImage " + path, "frames 2"); }
		finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
		// The orientation is logged by name, and the texture takes the size from the frame header.
		Assert.Contains("orientation: UIImageOrientationRight", Output);
		Assert.Equal(" 640x480", Texture("PhotoPlane"));
	}

	[Fact]
	public void CaptionsSelectOneAtATimeAndOnlyTheSelectedOnePinchesTurnsAndRecolours()
	{
		Photo();
		// A newly added caption is selected, so after two additions only the second shows its
		// icons; clicking the first moves the selection to it.
		GameObject one = AddCaption("Cap1"), two = AddCaption("Cap2");
		Assert.True(!Icons(one) && Icons(two));
		Click("Cap1");
		Assert.True(Icons(one) && !Icons(two));

		// The pinch widens the finger gap from 100 to 200, doubling the scale; the rotation turns
		// the caption 10°; CycleColor moves to the second colour, red, on both the label and the
		// input.
		Play("gesture OnPinchBegin 300,500 400,500", "gesture OnPinchMove 250,500 450,500 1", "gesture OnRotationMove 0,0 1,1 10", "send Cap1 CycleColor");
		Assert.Equal(new Vector3(2, 2, 2), one.transform.localScale);
		Assert.Equal(10f, one.transform.localEulerAngles.z, 3); // once, however often it was selected
		Assert.True(two.transform.localScale == Vector3.one && two.transform.localEulerAngles.z == 0f);
		Assert.Equal(new Color(1, 0, 0, 1), one.transform.Find("CaptionLabel").GetComponent<UILabel>().color);
		Assert.Equal(new Color(1, 0, 0, 1), one.transform.Find("CaptionIcons/CaptionInput").GetComponent<UIInput>().activeColor);

		// Subscribe is called directly. A drag move of (10,5) shows up as (20,10) in the local
		// position.
		one.GetComponent<UIFingerDrag>().Subscribe();
		Play("gesture OnDragBegin 100,100 100,100", "gesture OnDragMove 110,105 10,5", "gesture OnDragEnd 110,105");
		Assert.Equal(new Vector3(20, 10, 0), one.transform.localPosition);

		// A finger down at the backdrop's screen point deselects every caption, after which a
		// rotation leaves the caption as it was.
		Play("gesture OnFingerDown 0 " + At(Find("Backdrop").transform.position), "frames 1");
		Assert.False(Icons(one));
		float turned = one.transform.localEulerAngles.z;
		Play("gesture OnRotationMove 0,0 1,1 10");
		Assert.Equal(turned, one.transform.localEulerAngles.z);

		// Close removes the caption by the next frame.
		Play("send Cap2 Close", "frames 1");
		Assert.Null(Find("Cap2"));
	}

	[Fact]
	public void TheSelectedCharacterPinchesTurnsAndDragsTheViewUntilReset()
	{
		Photo();
		Transform placement = Find("Placement").transform, cam = Find("MainCam").transform;
		Vector3 view = cam.forward;
		// Before the character is picked, a pinch leaves Placement's scale at one.
		Play("gesture OnPinchBegin 200,600 300,600", "gesture OnPinchMove 150,600 300,600 1");
		Assert.Equal(Vector3.one, placement.localScale);

		string at = At(placement.position);
		// A finger down on Placement selects it. The pinch then takes the gap from 100 to 150 for
		// a scale of 1.5, the 20° rotation shows as 340 about z, and the drag turns the camera
		// away from its starting view.
		Play("gesture OnFingerDown 0 " + at, "gesture OnPinchBegin 200,600 300,600", "gesture OnPinchMove 150,600 300,600 1",
			"gesture OnRotationMove 0,0 1,1 20", "gesture OnDragBegin " + at + " " + at, "gesture OnDragMove 500,600 100,0");
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), placement.localScale);
		Assert.Equal(340f, placement.localEulerAngles.z, 3);
		Assert.True((view - cam.forward).magnitude > 0.01f);

		AddCaption("Cap");
		// Reset restores scale and rotation, removes the captions and brings back the camera's
		// starting view.
		Click("ResetPhotoModeButton");
		Play("frames 1");
		Assert.True(placement.localScale == Vector3.one && placement.localRotation.Equals(Quaternion.identity) && Find("Cap") == null);
		Assert.True((view - cam.forward).magnitude < 1e-4f);
	}

	[Fact]
	public void FreeFramesShowOneAtATimeAndPackFramesOfferThePurchaseUntilPaid()
	{
		Photo(false);
		// PhotoPack01 frames are chosen by message; of the eight targets, only the chosen frame's
		// is active.
		Play("new Frames", "add Frames PhotoPack01", "frames 1", "send Frames photoPack01Frame02");
		for (int i = 1; i <= 8; i++) Assert.Equal(i == 2, On("photoPack01Frame0" + i + "Target"));

		// Frames 5–8 need the purchase. Each send shows Purchasing.. and logs a timed prompt
		// without showing the frame, while frame 2 stays on, and the purchase failure is logged.
		for (int i = 5; i <= 8; i++)
		{
			Play("send Frames photoPack01Frame0" + i);
			Assert.Equal("Purchasing..", Get<UILabel>("MsgLabel").text);
			Play("frames 1");
			Assert.Contains("photoPack01ModePurchasePromptFrame0" + i + " { timed=YES }", Output);
			Assert.False(On("photoPack01Frame0" + i + "Target"));
		}
		Assert.Contains("purchaseFailedEvent: photopack", Output);
		Assert.True(On("photoPack01Frame02Target"));

		// Success is raised by reading the private static delegate and calling it with the pack id
		// and a token; after that, frame 7 shows alone.
		FieldInfo success = typeof(IABAndroidManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
		((Action<string, string>)success.GetValue(null))("photopack", "token");
		Play("send Frames photoPack01Frame07");
		for (int i = 1; i <= 8; i++) Assert.Equal(i == 7, On("photoPack01Frame0" + i + "Target"));
	}

	[Fact]
	public void OtherPhotoButtonsReachTheirCalls()
	{
		Photo();
		Click("ShowImageChooser");
		// Photo pointed ExitButton at ImageChooser, so this click closes the chooser.
		Click("ExitButton");
		Assert.False(On("ImageChooser"));
		string before = Output;
		// CameraOnOffButtonAfterPhoto adds nothing to Output here.
		Click("CameraOnOffButtonAfterPhoto");
		Assert.Equal(before, Output);

		// Showing Help hides the top and bottom bars, and the close button hides Help and brings
		// the bars back.
		Play("active Help true");
		Assert.False(On("TopBar") || On("BottomBar"));
		Click("BtnCloseHelp");
		Assert.True(!On("Help") && On("TopBar") && On("BottomBar"));
	}

	[Fact]
	public void ScreenGrabHidesTheUIWritesLoadsAndSharesTheShotAndLeavingClearsIt()
	{
		Photo();
		GameObject caption = AddCaption("Cap");
		// The grab hides the bars and the caption's icons at once, before any frame runs.
		Click("TakePhotoButton");
		Assert.False(On("TopBar") || On("BottomBar"));
		Assert.False(Icons(caption));
		Play("frames 6");

		string shot = Path.Combine(Folder, "screenGrab.png");
		// The written file equals a blank PNG of the screen's size.
		Assert.Equal(WWW.BlankPng(Screen.width, Screen.height), File.ReadAllBytes(shot));
		FileManager files = Get<FileManager>("Managers");
		Assert.Equal(FileManager.STATUS.LOADED, files.status);
		Assert.Equal(File.ReadAllBytes(shot), files.ImageData);
		UITexture share = Get<UITexture>("ShareTex");
		Assert.Equal("screenGrab.png", share.material.mainTexture.name);
		Assert.True(share.enabled && Upload.HaveScreenGrab);
		// For a photo the share UI offers Twitter but not YouTube; the video test shows the
		// reverse.
		Assert.True(On("TopBar") && On("ShareMediaUI") && On("TwitterButton"));
		Assert.False(On("YoutubeButton") || On("messageObject"));
		Click("ShareMediaExitButton");
		Assert.False(On("ShareMediaUI"));

		// Leaving photo mode drops the grab and empties the share texture.
		Play("send Managers photoModeOff", "frames 1");
		Assert.True(!Upload.HaveScreenGrab && !share.enabled && share.material.mainTexture == null);
	}

	[Fact]
	public void TheShotSavesToTheAlbumAndGoesByMailFacebookAndTwitterAsSupportMailCarriesTheDeviceId()
	{
		Photo();
		Grab();
		// The album copy lands in a gallery folder under PERSISTENT_DATA_PATH, which is why the
		// constructor exports that variable natively.
		Play("send Managers SaveToPhotoAlbum");
		Assert.Equal("Saving Picture...", Get<UILabel>("MsgLabel").text);
		Assert.Equal(File.ReadAllBytes(Path.Combine(Folder, "screenGrab.png")), File.ReadAllBytes(Path.Combine(Folder, "gallery", "Talking Skeleton.png")));
		Assert.Contains("alert \"Talking Skeleton\": \"Photo Saved To Album\"", Output);
		// Email attaches the grab from the test folder.
		Play("send Managers SavedImageToPhotosCallback ok", "send Managers Email");
		Assert.Contains("Saved Image", Output);
		Assert.Contains("subject \"A Spooky Pic from Talking Skeleton\"", Output);
		Assert.Contains("attachment " + Folder + "/screenGrab.png", Output);

		// The Facebook comment UI replaces the share UI and shows the grab.
		Play("send Managers PostToFacebook", "frames 2");
		Assert.True(On("FacebookCommentUI") && !On("ShareMediaUI"));
		Assert.Equal("screenGrab.png", Get<UITexture>("FbTex").material.mainTexture.name);
		Click("FbPost");
		Play("frames 1");
		// The post logs the image size taken from FileManager's data and the text from the input
		// label.
		Assert.Contains("[Facebook] post me/photos, image of " + Upload.GetComponent<FileManager>().ImageData.Length + " bytes, message \"Look at this", Output);
		Assert.True(On("ShareLinkUI"));
		Play("send Managers EmailLink");
		Assert.False(On("ShareLinkUI"));
		// The link is a Facebook URL ending in a 16-hex-digit id, and both EmailLink and OpenLink
		// use it.
		Assert.Matches("e-mail composer to \"\", subject \"Talking Skeleton\", HTML \"Check it out! <a href=\"https://www.facebook.com/[0-9a-f]{16}\">", Output);
		Play("send Managers OpenLink");
		Assert.Matches("web view of \"https://www.facebook.com/[0-9a-f]{16}\"", Output);

		// Each dialog opened twice, the first prompt cancelled: one post each.
		Play("send Managers FacebookImagePostDialog", "send Managers FacebookImagePostDialog", "prompt Boo", "frames 1");
		// The posted message is the prompt text, a blank line and the app's name.
		Assert.Single(Regex.Matches(Output, "bytes, message \"Boo\n\nTalking Skeleton"));
		Play("send Managers TwitterImagePostDialog", "frames 2", "send Managers TwitterImagePostDialog", "frames 2", "prompt Spooky", "frames 1");
		Assert.Single(Regex.Matches(Output, "tweet \"Spooky\""));
		Assert.DoesNotContain("message \"Spooky", Output); // the wall dialog listens no more
		// Tweeting logs in to Twitter first.
		Assert.True(Upload.LoggedInToTwitter);
		Assert.Contains("[Twitter] tweet \"Spooky\" with an image of", Output);
		Assert.Contains("alert \"Twitter\": \"tweet successfull\"", Output);

		// LoginManager supplies the device id, twelve upper-case hex digits, to the support mail.
		Play("add Managers LoginManager", "frames 1", "send Managers EmailSupport");
		Assert.Matches("e-mail composer to \"support@app.example\", subject \"Talking Skeleton support\", text \"Device ID = [0-9A-F]{12} ", Output);
	}

	[Fact]
	public void ARecordedVideoSavesToTheAlbumAndUploadsToYouTubeAndFacebook()
	{
		Photo();
		Grab();
		// The fixed seed 3 gives the same 3000 bytes on every run.
		byte[] video = new byte[3000];
		new System.Random(3).NextBytes(video);
		File.WriteAllBytes(Path.Combine(Folder, "screen.mov"), video);
		// VideoCaptureFinished switches sharing to the video: YouTube is shown and Twitter hidden,
		// and the album and mail then use screen.mov rather than the PNG.
		Play("send Managers VideoCaptureFinished done");
		Assert.True(On("ShareMediaUI") && On("YoutubeButton") && !On("TwitterButton"));
		Play("send Managers SaveToPhotoAlbum", "send Managers Email");
		Assert.Equal(video, File.ReadAllBytes(Path.Combine(Folder, "gallery", "screen.mov")));
		Assert.False(File.Exists(Path.Combine(Folder, "gallery", "Talking Skeleton.png")));
		Assert.Contains("\"A Spooky Vid from Talking Skeleton\"", Output);

		Play("send Managers PostToYouTube", "frames 2");
		// YouTube needs a login first; ParseLogin completes it and opens the comment UI.
		Assert.False(On("YouTubeCommentUI")); // signing in first
		Play("send Managers ParseLogin token", "frames 1");
		Assert.True(Upload.LoggedInToYouTube && On("YouTubeCommentUI"));
		Click("YtPost");
		Assert.True(Upload.IsUploading && On("Progress"));
		// Progress 45 shows as 0.45 on the slider, and completion ends the upload and hides the
		// bar.
		Play("send Managers YTUploadProgress 45");
		Assert.Equal(0.45f, Get<UISlider>("Slider").sliderValue, 3);
		Play("send Managers YTUploadComplete https://youtu.be/x");
		Assert.False(Upload.IsUploading || On("Progress"));

		Play("send Managers PostToFacebook", "frames 2");
		Click("FbPost");
		Assert.False(On("FacebookCommentUI"));
		Play("frames 1");
		// For a video, the Facebook post sends VideoData, 3000 bytes, as a .mov.
		Assert.Equal(video, Get<FileManager>("Managers").VideoData);
		Assert.Contains("[Facebook] post me/videos, video.mov=3000 bytes", Output);
		Assert.True(On("ShareLinkUI"));
	}

	[Fact]
	public void AFacebookPostRefusedLeavesNoLinkAndHidesTheProgress()
	{
		Photo();
		Grab();
		// Clearing the private access token leaves no session, so the post fails and no link,
		// progress or message is shown.
		typeof(FacebookAndroid).GetField("s_accessToken", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Click("FbPost");
		Play("frames 1");
		Assert.Contains("Error: no Facebook session (log in first)", Output);
		Assert.False(On("ShareLinkUI") || On("Progress") || On("messageObject"));
	}

	[Fact]
	public void FileManagerKeepsJsonDataCopiedFromStreamingAssetsAndLoadsFiles()
	{
		// FileManager runs on its own here, without the photo scene.
		Play("new Files", "add Files FileManager", "play");
		FileManager files = Get<FileManager>("Files");
		Assert.False(files.DataExists("scores"));
		// WriteData stores a Hashtable as JSON under the key, and ReadData returns the JSON text.
		files.WriteData("scores", new Hashtable { { "best", 12 } });
		Assert.Equal("{\"best\":12}", files.ReadData("scores"));

		string assets = Path.Combine(Folder, "assets");
		Directory.CreateDirectory(assets);
		File.WriteAllText(Path.Combine(assets, "profile.txt"), "{\"name\":\"Bones\"}");
		Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", assets);
		// A key missing from the data folder is read from STREAMING_ASSETS_PATH and copied into
		// the data folder; a key in neither place gives null.
		try { Assert.Equal("{\"name\":\"Bones\"}", files.ReadData("profile")); }
		finally { Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", null); }
		Assert.True(File.Exists(Path.Combine(Folder, "profile.txt")));
		Assert.Null(files.ReadData("none"));

		// Loading a missing file leaves the status UNLOADED, and loading an existing .mov fills
		// VideoData and sets LOADED.
		files.StartCoroutine(files.Load("none.mov", true));
		Assert.Equal(FileManager.STATUS.UNLOADED, files.status);
		File.WriteAllBytes(Path.Combine(Folder, "clip.mov"), new byte[] { 1, 2, 3 });
		files.StartCoroutine(files.Load("clip.mov", true));
		Assert.Equal(FileManager.STATUS.LOADED, files.status);
		Assert.Equal(new byte[] { 1, 2, 3 }, files.VideoData);
	}
}
