/*
 * Builds each mode or character scene from player command lines, drives it with sent messages,
 * taps, gestures and frames, then checks active objects, playing clips, audio, the banner, saved
 * preferences and the Output log. App lays out the shared camera, character, mode manager and
 * store. Interactive and Keyboard follow the same pattern for their modes, and Set turns field
 * assignments into set lines. InteractiveMode's private state is read by reflection. The
 * microphone tests feed a generated WAV file through an environment variable, which a finally
 * block clears so it does not outlast the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The app's modes and characters (001_AnimationOrTween): ModeManager's switching, the interactive
// character, keyboard and action modes, the custom skeleton, the toss game and RandomAnim, each
// scene built and driven through the player as the UI's buttons do. Billing answers unpaid: only
// RaiseSuccess, the test's own call, pays.
public class ModeTests : Scene
{
	/// <summary>
	/// The lines are joined with pipes so they can be split into separate lines, or moved to
	/// another object with Replace, as the action test does.
	/// </summary>
	private const string Store = "add App InAppPurchasingManager|add App IABTordarelAndroidEventListener|add App AdManager|add App MessageManager|set App InAppPurchasingManager.m_AndroidProductIDs action;keyboard;photo";

	// The follow camera, the character with its clips, and the app's mode manager and store.
	private void App(params string[] more)
	{
		// The character gets three clips, and the manager is told which clips are its idles and
		// which scale to reset to; later checks expect the character back at scale 2,2,2.
		Play("new Cam", "add Cam Camera", "add Cam SmoothFollow", "new Char", "clip Char idle0 1", "clip Char tossIdle 1", "clip Char Idle02 1", "new App",
			"add App ModeManager", "set App ModeManager.characterTarget Char", "set App ModeManager.m_animClipIdle idle0",
			"set App ModeManager.m_animTossClipIdle tossIdle", "set App ModeManager.resetScale 2,2,2");
		Play(Store.Split('|'));
		Play(more);
	}

	// "set" lines for fields of one script: each "FIELD VALUE".
	private static string[] Set(string target, params string[] fields)
	{
		// Set("KB SoundsPack01", "character Char") gives "set KB SoundsPack01.character Char".
		return Array.ConvertAll(fields, f => "set " + target + "." + f);
	}

	private static void RaiseSuccess(string productId)
	{
		// Invokes the private static success delegate directly. If nothing has subscribed it holds
		// null and the call throws, so the store lines must have run first.
		FieldInfo field = typeof(IABAndroidManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
		((Action<string, string>)field.GetValue(null))(productId, "token");
	}

	private bool Active(string name) { return Find(name).activeSelf; }

	private bool Playing(string name, string clip)
	{
		// Indexing gives null for a clip the animation does not hold. A clip counts as playing
		// only while it is enabled with weight above zero, so a faded-out clip does not count.
		AnimationState state = Find(name).animation[clip];
		return state != null && state.enabled && state.weight > 0f;
	}

	[Fact]
	public void ModeOnCallsShowTheirObjectsHideTheOthersAndToggleBackToInteraction()
	{
		App("frames 1", "send App keyboardModeOn");
		Assert.True(Active("keyboardModeTarget") && Active("keyboardModeTargetUI") && Active("sidePanelBlockerTarget"));
		Assert.False(Active("actionModeTarget") || Active("interactiveModeTarget") || Active("interactiveHeadModeTarget"));

		Play("send App actionModeOn");
		Assert.True(Active("actionModeTarget") && Active("actionModeTargetUI"));
		Assert.False(Active("keyboardModeTarget") || Active("keyboardModeActivePack01Target"));
		Play("send App danceModeOn");
		Assert.False(Active("actionModeTarget") || Active("interactiveModeEnvTarget") || Active("interactiveModeLightsTarget"));
		// Dance mode hides action mode and the interactive environment and lights, and stops the
		// idle clip.
		Assert.False(Playing("Char", "idle0"));
		Play("send App danceModeOn");    // on again: off, back to interaction with a new idle
		Assert.True(Active("interactiveModeEnvTarget") && Active("interactiveModeLightsTarget") && Active("interactiveModeTarget"));
		Assert.True(Playing("Char", "idle0"));

		Play("send App playbackModeOn");
		Assert.True(Active("playbackModeTarget"));
		// A second playbackModeOn switches playback off and hides both of its targets.
		Play("send App playbackModeOn");
		Assert.False(Active("playbackModeTarget") || Active("playbackActiveModeTargetUI"));
		Play("send App customModeOn");
		Assert.True(Active("customModeTarget") && !Active("interactiveModeTargetUI"));
		Play("send App customModeOff", "send App xsellModeOn");
		Assert.True(Active("interactiveModeTargetUI") && !Active("customModeTarget") && Active("xsellModeTargetUI"));
		// Info mode turns the banner off; since nothing is bought, leaving info mode shows it
		// again.
		Play("send App xsellModeOff", "send App infoModeOn");
		Assert.False(Active("xsellModeTargetUI"));
		Assert.True(Active("infoModeTarget") && Active("infoModeTargetUI"));
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Play("send App infoModeOff");
		Assert.False(Active("infoModeTarget"));
		Assert.Equal(AdMobBannerState.Shown, AdMobAndroid.banner);
	}

	[Fact]
	public void TossAndPhotoHandTheCharacterBackToTheFollowCameraOnTheNextMode()
	{
		// The toss target starts inactive. Photo, upload and sharing scripts join the app so photo
		// mode can be entered later.
		App("new Toss", "add Toss TossHitCSharp", "set App ModeManager.tossModeTarget Toss", "set Toss TossHitCSharp.characterTarget Char",
			"set Toss TossHitCSharp.idleAnims idle0", "active Toss false", "add App PhotoUI", "add App PhotoInteraction", "add App UploadManager",
			"add App SharingUI", "set App PhotoInteraction.characterTarget Char", "frames 1");
		SmoothFollow follow = Find("Cam").GetComponent<SmoothFollow>();
		Play("send App playbackModeOn", "send App tossModeOn");
		Assert.False(follow.enabled || Active("interactiveModeTarget") || Active("playbackModeTarget") || Active("playbackModeTargetUI"));
		Assert.True(Active("Toss") && Playing("Char", "tossIdle"));
		// Moving the character to (3,0,-8) first shows that the next mode puts it back at the
		// origin with scale 2,2,2 and turns the follow camera back on.
		Play("set Char Transform.position 3,0,-8", "send App actionModeOn");
		Assert.True(follow.enabled && !Active("Toss"));
		Assert.Equal(Vector3.zero, Find("Char").transform.position);
		Assert.Equal(new Vector3(2, 2, 2), Find("Char").transform.localScale);

		Play("send App photoModeOn", "frames 1");
		Assert.True(Active("photoModeTarget") && Active("photoModeTargetUI"));
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Play("send App photoModeOff");
		Assert.False(Active("photoModeTarget"));
		Assert.Equal(AdMobBannerState.Shown, AdMobAndroid.banner);
		Play("set Char Transform.position 1,0,1", "send App keyboardModeOn");
		Assert.Equal(Vector3.zero, Find("Char").transform.position);
	}

	[Fact]
	public void AdsAndStoreEntriesFollowPurchasesAndLinksOpenTheirWebViews()
	{
		// Gives the manager four link addresses, which are checked at the end as the web views
		// opened.
		App(Set("App ModeManager", "facebookLinkURL http://fb", "youtubeLinkURL http://yt", "lorvibexLinkURL http://lb", "tordarelLinkURL http://td"));
		Play("frames 1");
		Play("send App storeModeOn");
		Assert.True(Active("storeModeTargetUI") && Active("storeProductB_UI"));
		Play("send App storeModeOff");
		Assert.True(Active("interactiveModeTarget"));
		Play("send App admobAdsOff");
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Play("send App admobAdsOn");
		Assert.Equal(AdMobBannerState.Shown, AdMobAndroid.banner);

		// With keyboard bought, admobAdsOn leaves the banner off, and the store view drops product
		// B while keeping A.
		RaiseSuccess("keyboard");
		Play("send App admobAdsOn");
		Assert.Equal(AdMobBannerState.None, AdMobAndroid.banner);
		Play("send App storeModeOn", "frames 1");
		Assert.Null(Find("storeProductB_UI"));
		Assert.NotNull(Find("storeProductA_UI"));

		Play("send App facebookLink", "send App youtubeLink", "send App lorvibexLink", "send App tordarelLink", "send App SW_XSELL");
		foreach (string url in new[] { "fb", "yt", "lb", "td" }) Assert.Contains("[Etcetera] web view of \"http://" + url + "\"", Output);
		Assert.Contains("[SWavesUnity] showing the cross-sell view", Output);
	}

	// The interactive character: a camera facing its head and body, its clips, and the props.
	private AudioSource Interactive(params string[] more)
	{
		// The camera at z=-10 faces a head collider at y=2 and a body collider at the origin.
		Play("new Cam", "add Cam Camera", "set Cam Transform.position 0,1,-10", "new Char", "new Prop", "new IdleProp",
			"new Head", "set Head Transform.position 0,2,0", "add Head Collider", "new Body", "add Body Collider");
		foreach (string clip in new[] { "idle0", "idle1", "listen0", "talk0", "head0", "head1", "wake0", "sleep" })
		{
			// Idle clips last 5 s and the rest last 1 s. Each character clip has a prop clip of
			// the same name with a p in front, such as idle0 and pidle0.
			Play("clip Char " + clip + " " + (clip.StartsWith("idle") ? 5 : 1), "clip Prop p" + clip + " 1");
		}
		// IdleProp starts inactive; the first test expects it active once listening begins.
		Play("clip IdleProp idle0 5", "clip IdleProp idle1 5", "active IdleProp false", "new App", "add App AudioSource", "add App InteractiveMode");
		Play(Set("App InteractiveMode", "m_CharacterTarget Char", "m_CharacterPropTarget Prop", "m_CharacterHeadTarget Head",
			"m_CharacterBodyTarget Body", "idleProp IdleProp;IdleProp", "m_animClipIdle idle0;idle1", "m_animPropClipIdle pidle0;pidle1",
			"m_animClipListening listen0", "m_animPropClipListening plisten0", "m_animClipTalking talk0", "m_animPropClipTalking ptalk0",
			"m_animClipHeadInteraction head0;head1", "m_animPropClipHeadInteraction phead0;phead1", "m_audioHeadInteractionClips ha;hb",
			"m_animClipWakingInteraction wake0", "m_animPropClipWakingInteraction pwake0", "m_audioWakingInteractionClips yawn",
			"m_animClipSleeping sleep", "m_audioSleepingClips snore", "cartoonHeadObjectTransformOffset 0,1,0"));
		// The extra lines run before the first frame, so fields such as m_fcharPitch and
		// sleepingTime are set when the mode starts.
		Play(more);
		Play("frames 1");
		return Find("App").audio;
	}

	private string State()
	{
		// Reads the private m_eState field; its enum name, such as LISTENING, is what the tests
		// compare.
		return typeof(InteractiveMode).GetField("m_eState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find("App").GetComponent<InteractiveMode>()).ToString();
	}

	// A WAV file of SECONDS at 24 kHz for the microphone, loud from FROM to TO seconds, else quiet.
	private void MicrophoneWav(float seconds, float from, float to)
	{
		string wav = Path.Combine(Folder, "talk.wav");
		using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
		{
			// Mono 16-bit at 24 kHz: four seconds is 96000 samples, or 192000 data bytes.
			int count = (int)(24000 * seconds);
			// The RIFF size counts the 36 header bytes that follow it plus the data, so 36 +
			// 192000 for four seconds.
			w.Write("RIFF".ToCharArray()); w.Write(36 + count * 2); w.Write("WAVEfmt ".ToCharArray());
			// A 16-byte format chunk: PCM (1), one channel, 24000 samples/s, 48000 bytes/s, 2
			// bytes per sample frame, 16 bits.
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(24000); w.Write(48000); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(count * 2);
			// Samples from 24000*FROM up to 24000*TO are a sine with amplitude 16000. For 1.5 to
			// 2.5 s that is samples 36000 to 59999; the rest are zero.
			for (int i = 0; i < count; i++) w.Write((short)(i >= 24000 * from && i < 24000 * to ? 16000 * Math.Sin(i * 0.1) : 0));
		}
		// The variable is cleared in each test's finally block.
		Environment.SetEnvironmentVariable("MICROPHONE_WAV", wav);
	}

	[Fact]
	public void ALoudSoundIsRecordedThenPlayedBackFromJustBeforeItAtTheCharactersPitch()
	{
		// Four seconds of sound, loud from 1.5 s to 2.5 s.
		MicrophoneWav(4, 1.5f, 2.5f);
		try
		{
			AudioSource audio = Interactive("set App InteractiveMode.m_fcharPitch 1.4");
			Assert.Equal("LISTENING", State());
			Assert.True(Active("IdleProp"));
			Play("frames 50");
			Assert.Equal("RECORDING", State());
			Assert.True(Playing("Char", "listen0") && Playing("Prop", "plisten0"));
			// Allows up to 40 more frames for recording to end and playback to begin.
			for (int i = 0; i < 40 && State() != "PLAYING"; i++) Play("frames 1");
			Assert.True(Playing("Char", "talk0"));
			Assert.True(audio.m_playing && audio.clip.name == "Microphone" && audio.pitch == 1.4f);
			Assert.InRange(audio.time, 1f, 1.15f);    // from half a second before the loud start at 1.5 s
			Play("frames 45");    // to the end (about 1.6 s) at pitch 1.4, then the 1.25 s delay
			// After 45 frames it is still not finished; 35 more reach the finish message and
			// return to listening.
			Assert.DoesNotContain("Finished playing", Output);
			Play("frames 35");
			Assert.Contains("Finished playing", Output);
			Assert.Equal("LISTENING", State());
			Assert.False(audio.m_playing);
		}
		finally
		{
			Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
		}
	}

	[Fact]
	public void ARecordingAcrossTheLoopingBuffersEndPlaysFromJustBeforeIt()
	{
		// The loud half-second is the very end of a ten-second file.
		MicrophoneWav(10, 9.5f, 10);
		try
		{
			AudioSource audio = Interactive("set App InteractiveMode.sleepingTime 20");
			for (int i = 0; i < 320 && State() != "PLAYING"; i++) Play("frames 1");
			Assert.True(audio.m_playing);
			// Playback must start half a second before the loud start at 9.5 s.
			Assert.InRange(audio.time, 9f, 9.15f);
			Play("frames 30");
			Assert.DoesNotContain("Finished playing", Output);
		}
		finally
		{
			Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
		}
	}

	[Fact]
	public void HeadTapsPlayAnyReactionWithItsSoundAndSpawnTheEffectAboveTheHead()
	{
		AudioSource audio = Interactive();
		bool[] seen = new bool[2];
		// Eight taps, each checked two frames later. A head clip counts as just started when its
		// time is under 0.1 s; then its prop clip and sound must match (ha for head0, hb for
		// head1). Both reactions must appear across the eight taps.
		for (int i = 0; i < 8; i++)
		{
			Play("tap Head", "frames 2");
			Assert.Equal("PLAYING", State());
			for (int n = 0; n < 2; n++)
			{
				if (Playing("Char", "head" + n) && Find("Char").animation["head" + n].time < 0.1f)
				{
					seen[n] = true;
					Assert.True(Playing("Prop", "phead" + n));
					Assert.Equal(n == 0 ? "ha" : "hb", audio.m_lastOneShot.name);
				}
			}
		}
		Assert.True(seen[0] && seen[1]);
		// The head at y=2 plus the offset 0,1,0 puts the effect at y=3.
		Assert.Equal(new Vector3(0, 3, 0), Find("cartoonHeadFXobject(Clone)").transform.position);
	}

	[Fact]
	public void AfterSleepingTimeItSleepsSnoringAndATapWakesIt()
	{
		// With sleepingTime 6 the character is asleep and snoring in a loop within the 190 frames,
		// and the idle prop is hidden.
		AudioSource audio = Interactive("set App InteractiveMode.sleepingTime 6");
		Play("frames 190");    // past a new idle at 5 s
		Assert.Equal("SLEEPING", State());
		Assert.Equal("snore", audio.clip.name);
		Assert.True(audio.m_playing && audio.loop);
		Assert.False(Active("IdleProp"));
		Play("frames 30");
		Assert.True(Playing("Char", "sleep"));
		// A tap on the body wakes it: the wake clips play, the yawn is played as a one-shot, and
		// the looping snore stops.
		Play("tap Body", "frames 2");
		Assert.Equal("PLAYING", State());
		Assert.True(Playing("Char", "wake0") && Playing("Prop", "pwake0"));
		Assert.Equal("yawn", audio.m_lastOneShot.name);
		Assert.False(audio.m_playing || audio.loop);    // the snore stopped
		// Waking spawns no body effect.
		Assert.Null(Find("cartoonBodyFXobject(Clone)"));
	}

	// Keyboard mode on KB under the mode manager, on: sets 1 and 2 (2 with a prop), 5 locked.
	private void Keyboard()
	{
		// KB starts inactive, so only keyboardModeOn shows it.
		App("clip Char idleA 1", "clip Char propIdle1 1", "clip Char kAnim1 0.5", "clip Char kAnim2 0.5", "clip Char kAnim5 0.5", "new KB",
			"add KB AudioSource", "add KB SoundsPack01", "set App ModeManager.keyboardModeTarget KB", "active KB false");
		// "null;propIdle1" leaves set 1's prop with no idle clip. pitchNote lists 13 pitches, one
		// for each key from keyboardKey_0 to keyboardKey_12.
		Play(Set("KB SoundsPack01", "character Char", "characterProp Char", "idleAnimationClips idleA", "idlePropAnimationClips null;propIdle1",
			"animSounds01Clips kAnim1", "audioSounds01Clips s1a;s1b;s1c", "animSounds02Clips kAnim2", "audioSounds02Clips s2", "animSounds05Clips kAnim5",
			"audioSounds05Clips s5", "pitchNote 0.5;0.56;0.63;0.67;0.75;0.84;0.94;1;1.06;1.12;1.19;1.26;1.33"));
		Play("frames 1", "send App keyboardModeOn", "frames 1");
	}

	[Fact]
	public void KeyboardSetsShowTheirMarkerAndPropAndKeysPlayTheSetAtTheirPitch()
	{
		Keyboard();
		Assert.Contains("event (not initialized): keyboardModeStarted { timed=YES }", Output);
		AudioSource preview = Find("KB").audio;
		Assert.NotEqual("s1a", preview.clip.name);
		Play("send KB soundPack01PlayNoteC1");
		Assert.Same(preview.clip, Find("keyboardKey_0").audio.clip);    // the start clip shown is the one the keys play

		Play("send KB soundPack01sound02");
		Assert.True(preview.m_playing && preview.clip.name == "s2");
		Assert.True(Active("activeSoundsUI_1") && Active("sounds02Prop"));
		Assert.False(Active("activeSoundsUI_0") || Active("sounds03Prop"));
		// BL5 plays keyboardKey_12, the last pitch, 1.33, with the set 2 clip and its prop
		// animation.
		Play("clip sounds02Prop kAnim2 0.5", "send KB soundPack01PlayNoteBL5");
		AudioSource key = Find("keyboardKey_12").audio;
		Assert.Equal("s2", key.clip.name);
		Assert.Equal(1.33f, key.pitch);
		Assert.True(key.m_playing && Playing("Char", "kAnim2") && Playing("sounds02Prop", "kAnim2"));
		// Queued clips are copied into a list so the last one, the idle played after the key, can
		// be read.
		List<string> queued = new List<string>(Find("Char").animation.Queued);
		Assert.Equal("propIdle1", queued[queued.Count - 1]);    // the set's prop idle after

		Play("send KB soundPack01sound01", "send KB soundPack01PlayNoteC1", "frames 150");    // set 1's prop has no idle clip
		Assert.DoesNotContain("Exception", Output);
	}

	[Fact]
	public void LockedKeyboardSetsOfferThePackUntilItIsBought()
	{
		Keyboard();
		// Set 5's marker and prop are hidden first, so the test can show that the locked press
		// does not turn them on.
		Play("active activeSoundsUI_4 false", "active sounds05Prop false", "send KB soundPack01sound05", "frames 1");
		Assert.Contains("[IABAndroid] purchase of \"keyboard\" requested", Output);
		Assert.Contains("keyboardPack01ModePurchasePromptSound05 { timed=YES }", Output);
		Assert.Contains("purchaseFailedEvent: keyboard", Output);
		Assert.False(Active("activeSoundsUI_4") || Active("sounds05Prop"));
		Assert.NotEqual("s5", Find("KB").audio.clip.name);

		RaiseSuccess("keyboard");
		// Once keyboard is bought, set 5 plays its clip and takes over the marker and prop from
		// the other sets.
		Play("send KB soundPack01sound05");
		Assert.Equal("s5", Find("KB").audio.clip.name);
		Assert.True(Active("activeSoundsUI_4") && Active("sounds05Prop"));
		Assert.False(Active("activeSoundsUI_0") || Active("sounds02Prop"));
	}

	[Fact]
	public void ActionsPlayWithSoundPropParticlesAndCameraThenTheLockedOnesOfferThePack()
	{
		Play("new Cam", "add Cam Camera", "add Cam SmoothFollow", "new Char", "new Prop3", "clip Prop3 pact3 0.5", "new P3", "add P3 ParticleEmitter",
			"new P1", "add P1 ParticleEmitter", "new DefaultTarget", "new Action3Target", "new Act", "add Act AudioSource", "add Act ActionPack01");
		foreach (string clip in new[] { "idle0", "idle1", "act3" }) Play("clip Char " + clip + " 1");
		// "App " becomes "Act ", so the store scripts go on Act. "InAppPurchasingManager" has no
		// space after "App" and stays as it is.
		Play(Store.Replace("App ", "Act ").Split('|'));
		// During action 3 the camera follows Action3Target at distance 20; afterwards it goes back
		// to DefaultTarget at 45.
		Play(Set("Act ActionPack01", "character Char", "mainCameraTarget Cam", "idleAnimationClips idle0;idle1", "audioIdleClips i0;i1",
			"animAction03Clips act3", "audioAction03Clips boom", "action01Particles P1", "action02Particles P1", "action03Particles P3", "action03Prop Prop3",
			"animPropAction03Clips pact3", "action03CameraDistance 20", "defaultCameraTARGET DefaultTarget", "action03CameraTARGET Action3Target"));
		Play("frames 1");
		Assert.Contains("actionModeStarted { timed=YES }", Output);
		SmoothFollow follow = Find("Cam").GetComponent<SmoothFollow>();
		AudioSource audio = Find("Act").audio;

		// Five frames in, the boom sound plays at a pitch between 0.8 and 1.3, and the clip, prop,
		// particles and camera all switch to action 3.
		Play("send Act actionPack01AnimAction03", "frames 5");
		Assert.True(audio.m_playing && audio.clip.name == "boom");
		Assert.InRange(audio.pitch, 0.8f, 1.3f);
		Assert.True(Playing("Char", "act3") && Active("Prop3") && Playing("Prop3", "pact3"));
		Assert.True(Find("P3").GetComponent<ParticleEmitter>().emit);
		Assert.Equal("Action3Target", follow.target.name);
		Assert.Equal(20f, follow.distance);
		// 15 more frames hide the prop. After 20 more, the particles stop and the camera returns
		// to its default target and distance.
		Play("frames 15");
		Assert.False(Active("Prop3"));
		Play("frames 20");
		Assert.False(Find("P3").GetComponent<ParticleEmitter>().emit);
		Assert.Equal("DefaultTarget", follow.target.name);
		Assert.Equal(45f, follow.distance);

		// Action 4 is locked and offers the action pack; musicOnOff toggles musicTarget off and
		// then on again.
		Play("send Act actionPack01AnimAction04", "frames 1", "send Act musicOnOff");
		Assert.Contains("actionPack01ModePurchasePromptAction04 { timed=YES }", Output);
		Assert.Contains("purchaseFailedEvent: action", Output);
		Assert.False(Active("musicTarget"));
		Play("send Act musicOnOff");
		Assert.True(Active("musicTarget"));
	}

	[Fact]
	public void PaintedBonesAndTheNameAreSavedAndRestoredOnTheNextStart()
	{
		Play("new Skel", "add Skel CustomSkeleton", "frames 1");
		Assert.Equal("Stan", Find("skeletonNameLabel").GetComponent<UILabel>().text);
		// Head and legs are both selected and get material 3. Then legs are deselected, so
		// material 11 reaches only the head: SKULL and JAW get 11, the legs keep 3, and TORSO
		// keeps 0.
		Play("send Skel setActiveObjectHead", "send Skel setActiveObjectLegs", "send Skel setMat3", "send Skel setActiveObjectLegs", "send Skel setMat11",
			"send Skel skeletonName", "prompt Bones");
		Assert.Equal("skeletonMaterials_11", Find("SKULL").renderer.sharedMaterial.name);
		Assert.Equal("skeletonMaterials_3", Find("RT_SHIN").renderer.sharedMaterial.name);
		Assert.Equal("skeletonMaterials_0", Find("TORSO").renderer.sharedMaterial.name);
		Assert.Equal(11, PlayerPrefs.GetInt("Skeleton JAW"));
		Assert.Equal(3, PlayerPrefs.GetInt("Skeleton LT_FOOT"));
		Assert.Equal("Bones", Find("skeletonNameLabel").GetComponent<UILabel>().text);
		Play("send Skel setActiveAll", "send Skel setMat5", "send Skel setActiveAll", "send Skel setMat7"); // all on, then all off
		// All parts stay at 5, because the second setActiveAll deselected everything before
		// setMat7.
		Assert.Equal("skeletonMaterials_5", Find("SKULL").renderer.sharedMaterial.name);
		Assert.Equal("skeletonMaterials_5", Find("TORSO").renderer.sharedMaterial.name);
		Assert.Equal("skeletonMaterials_5", Find("LT_FOREARM").renderer.sharedMaterial.name);
		Assert.Equal("skeletonMaterials_5", Find("RT_SHIN").renderer.sharedMaterial.name);
		Play("send Skel setRandomMatAll");
		// One random material between 1 and 19 goes to every part, so PELVIS matches TORSO.
		int torso = PlayerPrefs.GetInt("Skeleton TORSO");
		Assert.InRange(torso, 1, 19);
		Assert.Equal("skeletonMaterials_" + torso, Find("PELVIS").renderer.sharedMaterial.name);

		Engine.Reset();
		// After the reset, CustomSkeletonStart restores the saved materials and name from
		// PlayerPrefs.
		Play("new Skel", "add Skel CustomSkeletonStart", "frames 1");
		Assert.Equal("skeletonMaterials_" + PlayerPrefs.GetInt("Skeleton SKULL"), Find("SKULL").renderer.sharedMaterial.name);
		Assert.Equal("skeletonMaterials_" + torso, Find("TORSO").renderer.sharedMaterial.name);
		Assert.Equal("Bones", Find("skeletonNameLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TossRoundScoresEachHitAndEndsWithTheHighScoreAndRetryScreen()
	{
		// The round lasts 5 s. The thrower sits at z=6, in front of the hit box at y=1, and throws
		// copies of BallPrefab named ball.
		App("clip Char hit0 0.5", "clip Char tIdle0 1", "new HitBox Char", "set HitBox Transform.position 0,1,0", "add HitBox Collider",
			"add HitBox Rigidbody", "set HitBox Rigidbody.useGravity false", "add HitBox TossHitCSharp", "active HitBox false",
			"set App ModeManager.tossModeTarget HitBox", "new Time", "add Time UILabel", "new Score", "add Score UILabel", "new Final",
			"add Final UILabel", "new High", "add High UILabel", "new BallPrefab", "set BallPrefab Transform.position 100,100,100",
			"add BallPrefab Rigidbody", "add BallPrefab Collider", "add BallPrefab objectTidy", "set BallPrefab objectTidy.tidyName ball",
			"new Thrower HitBox", "set Thrower Transform.position 0,1,6", "add Thrower objectThrow");
		Play(Set("HitBox TossHitCSharp", "characterTarget Char", "characterPropTarget Char", "characterPropTossTarget Char", "hittingObjectName ball",
			"idleAnims tIdle0", "tauntAudio taunt", "charHitAnims hit0", "hitSound ouch", "charPositions 3,0,-8", "explodedObjectRename boom",
			"gameTime 5", "gameTimeLabel Time", "gameScoreLabel Score", "GameOverFinalScore Final", "GameOverHighScore High"));
		Play(Set("Thrower objectThrow", "thrownObject BallPrefab", "thrownObjectName ball", "throwForce 1", "velMax 30", "upVectorScalar 0.6"));
		Play("frames 1");
		Play("send App tossModeOn", "frames 2");
		Assert.Contains("tossModeStarted { timed=YES }", Output);
		Assert.True(Active("gameTimeObject") && Active("gameScoreObject") && !Active("retryScreenObject"));
		// Two frames into the round the timer label reads 4.
		Assert.Equal("4", Find("Time").GetComponent<UILabel>().text);

		Play("gesture OnFingerSwipe 0 0,0 Up 30 0,0", "frames 1", "gesture OnFingerSwipe 0 0,0 Left 30 0,0", "frames 29");
		Assert.Equal(1, CountObjects("ball")); // the second swipe came while the first ball respawned
		TossHitCSharp game = Find("HitBox").GetComponent<TossHitCSharp>();
		// One hit scores 10, plays hit0 with the ouch sound, and leaves the renamed explosion at
		// the hit box's position.
		Assert.Equal(10, game.playerScore);
		Assert.Equal("Score: 10", Find("Score").GetComponent<UILabel>().text);
		Assert.True(Playing("Char", "hit0"));
		Assert.Equal("ouch", Find("HitBox").audio.clip.name);
		Assert.Equal(new Vector3(0, 1, 0), Find("boom").transform.position);
		// 62 frames later the ball is gone and the character stands at its listed position, z=-8.
		Play("frames 62");
		Assert.Null(Find("ball"));
		Assert.Equal(-8f, Find("Char").transform.position.z);
		Play("gesture OnFingerSwipe 0 0,0 Left 30 0,0", "frames 1");
		Assert.True(Find("ball").rigidbody.m_velocity.x > 0f); // thrown, mirrored, and missing

		// The round ends with score 10, which is shown as both the final score and the high score,
		// and saved under High Score.
		Play("frames 70");
		Assert.True(game.gameOver && Active("retryScreenObject") && !Active("gameTimeObject"));
		Assert.Equal("Final Score: 10", Find("Final").GetComponent<UILabel>().text);
		Assert.Equal("High Score: 10", Find("High").GetComponent<UILabel>().text);
		Assert.Equal(10, PlayerPrefs.GetInt("High Score"));

		// With toss mode off, the hit box and retry screen are hidden, the character is back at
		// the origin, and a swipe still leaves only one ball.
		Play("send App tossModeOff", "gesture OnFingerSwipe 0 0,0 Up 30 0,0");
		Assert.Equal(1, CountObjects("ball"));
		Assert.False(Active("HitBox") || Active("retryScreenObject"));
		Assert.Equal(Vector3.zero, Find("Char").transform.position);
		Assert.True(Active("interactiveModeTarget"));
	}

	[Fact]
	public void RandomAnimSwitchesIdlesAsEachClipEnds()
	{
		// Two half-second clips on a looping animation, with RandomAnim choosing between them.
		Play("new Char", "clip Char a 0.5", "clip Char b 0.5", "set Char Animation.wrapMode Loop", "add Char RandomAnim",
			"set Char RandomAnim.m_CharacterTarget Char", "set Char RandomAnim.m_animClipIdle a;b");
		bool[] seen = new bool[2];
		// Across 90 frames, one of the two clips must be playing in every frame, and both must be
		// seen.
		for (int i = 0; i < 90; i++)
		{
			Play("frames 1");
			seen[0] |= Playing("Char", "a");
			seen[1] |= Playing("Char", "b");
			Assert.True(Playing("Char", "a") || Playing("Char", "b"));
		}
		Assert.True(seen[0] && seen[1]);
	}
}
