/*
 * Drives the 003_part behaviours through the scripted player inherited from Scene. Each helper
 * builds a small scene with Play commands (new, add, set, clip). The tests then advance frames,
 * tap, send messages or raise gestures, and assert on component state, audio and the logged
 * Output. Objects the tests never create themselves, such as characterTarget, audioSourceTarget
 * and throwUItarget, are looked up by name after play, so a helper's setup must run before its
 * test's commands. The MICROPHONE_WAV environment variable is the only process-wide state touched
 * here; Microphone sets it and Dispose clears it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// 003_part's jobs (character interaction, voice playback, throwing, level loading, the photo
// booth's data, the swipe adapter), each set up and run through the player as a user would.
public class PartTests : Scene
{
	/// <summary>
	/// Clears the microphone path before the base teardown, because environment variables belong to
	/// the process and would otherwise carry into the next test.
	/// </summary>
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
		base.Dispose();
	}

	/// <summary>
	/// A clip counts as playing only when its AnimationState is enabled and its weight is above
	/// zero, so an enabled state faded to zero weight reads as not playing.
	/// </summary>
	private bool Playing(string clip, string obj = "characterTarget")
	{
		AnimationState state = Find(obj).animation[clip];
		return state.enabled && state.weight > 0f;
	}

	// ---- CharInteraction ----

	// A camera looking at the bear: its body at the origin, its head above.
	private void Bear()
	{
		// Clip lengths are in seconds: the idles last 0.75 s and the two hits 1 s. The character's
		// own collider is disabled, and the head target is raised to y=2 so it sits apart from the
		// body at the origin as seen from the camera at z=-10.
		Play("new cam", "add cam Camera", "set cam Transform.position 0,1,-10",
			"new bear", "add bear AudioSource", "add bear CharInteraction", "play",
			"clip characterTarget idleA 0.75", "clip characterTarget idleB 0.75",
			"clip characterTarget bodyHit 1", "clip characterTarget headHit 1",
			"set characterTarget Collider.enabled false", "set characterHeadTarget Transform.position 0,2,0",
			"set bear CharInteraction.idleAnims idleA;idleB",
			"set bear CharInteraction.interactionBodyAnims bodyHit", "set bear CharInteraction.interactionBodyAudio giggle",
			"set bear CharInteraction.interactionHeadAnims headHit", "set bear CharInteraction.interactionHeadAudio ouch");
	}

	[Fact]
	public void BodyTapPlaysABodyReactionWithItsSoundThenQueuesAnIdle()
	{
		Bear();
		// The tap comes after 20 frames, then one frame lets the reaction begin.
		Play("frames 20", "tap characterBodyTarget", "frames 1");

		AudioSource audio = Find("bear").audio;
		Assert.Equal("giggle", audio.clip.name);
		Assert.True(audio.m_playing);
		// The giggle's pitch is varied, so any value from 0.9 to 1.1 is accepted.
		Assert.InRange(audio.pitch, 0.9f, 1.1f);
		Assert.True(Playing("bodyHit"));
		// Exactly one idle follows the hit in the queue, and it may be either of the two
		// configured.
		Assert.Single(Find("characterTarget").animation.Queued, q => q == "idleA" || q == "idleB");
		// The log shows the body hit, then the chosen clip on the next line.
		Assert.Contains("Hit happy target" + Environment.NewLine + "anim=bodyHit", Output);
	}

	[Fact]
	public void HeadTapWithinBounceTimeoutIsIgnoredAndLaterPlaysTheHeadClip()
	{
		Bear();
		// The head tap lands two frames after the body tap, inside the bounce timeout, so the
		// audio stays the giggle and no head hit is logged.
		Play("frames 20", "tap characterBodyTarget", "frames 2", "tap characterHeadTarget", "frames 2");
		Assert.Equal("giggle", Find("bear").audio.clip.name);
		Assert.DoesNotContain("Hit HEAD target", Output);

		// After 15 more frames the timeout has passed, and the head tap is taken: ouch plays with
		// headHit.
		Play("frames 15", "tap characterHeadTarget", "frames 1");
		Assert.Equal("ouch", Find("bear").audio.clip.name);
		Assert.True(Playing("headHit"));
		Assert.Contains("anim=headHit", Output);
	}

	[Fact]
	public void IdleSwitchesNotBeforeTheMinimumAndByTheMaximum()
	{
		Bear();
		// The idle timeout is bounded to 1–2 s and only idleA is allowed, so a switch shows up as
		// idleA becoming enabled again.
		Play("set bear CharInteraction.idleTimeoutMin 1", "set bear CharInteraction.idleTimeoutMax 2",
			"set bear CharInteraction.idleAnims idleA");
		Play("frames 4 0.25");
		AnimationState idle = Find("characterTarget").animation["idleA"];
		Assert.False(idle.enabled); // the first idle has played once
		while (!idle.enabled && Time.time < 3f) Play("frames 1 0.25");
		// Stepping 0.25 s at a time until idleA restarts (capped at 3 s so the loop ends even if
		// it never does), the restart must be seen between 1.25 and 2.25 s: the 1–2 s timeout plus
		// the one step in which it is noticed.
		Assert.InRange(Time.time, 1.25f, 2.25f);
	}

	// ---- PlaybackInteraction ----

	// A microphone WAV at the recording's rate: half a second loud, then half a second quiet.
	private void Microphone()
	{
		// Writes one second of 16-bit mono PCM WAV at 24000 Hz into the test folder: a RIFF
		// header, a 16-byte fmt chunk, then a data chunk.
		string path = Path.Combine(Folder, "voice.wav");
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			// count equals rate, so this is one second of samples, and the data takes count*2
			// bytes because each sample is two bytes.
			int rate = 24000, count = rate;
			// The RIFF size counts everything after its first 8 bytes: 36 bytes of WAVE tag, fmt
			// chunk and data header, plus the samples.
			w.Write("RIFF".ToCharArray()); w.Write(36 + count * 2); w.Write("WAVEfmt ".ToCharArray());
			// The fmt fields, in order, are chunk size 16, format 1 (PCM), one channel, sample
			// rate, byte rate rate*2, block align 2 and 16 bits per sample.
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(count * 2);
			// The first 12000 samples are 26000 (about 0.79 of full scale) and the rest are 300
			// (about 0.009); the playback test tells the two halves apart with its 0.5 and 0.05
			// thresholds.
			for (int i = 0; i < count; i++) w.Write((short)(i < rate / 2 ? 26000 : 300));
		}
		// The path is published through MICROPHONE_WAV, which Dispose resets to null.
		Environment.SetEnvironmentVariable("MICROPHONE_WAV", path);
	}

	private void Talker()
	{
		Microphone();
		// The clips here last 1 s and loop. One 0.25 s frame runs after play, so
		// playbackModeStarted is already logged when a test begins.
		Play("new bear", "add bear AudioSource", "add bear PlaybackInteraction", "play",
			"clip characterTarget idleA 1", "clip characterTarget idleB 1",
			"clip characterTarget listen 1", "clip characterTarget talk 1", "set characterTarget Animation.wrapMode Loop",
			"set bear PlaybackInteraction.idleAnims idleA;idleB", "set bear PlaybackInteraction.idleAudio humA;humB",
			"set bear PlaybackInteraction.listeningAnims listen", "set bear PlaybackInteraction.talkingAnims talk",
			"frames 1 0.25");
	}

	[Fact]
	public void TalkRecordListensThenPlaysTheRecordingBackWithATalkingClip()
	{
		Talker();
		Assert.Contains("playbackModeStarted", Output);

		// talkRecord starts listening: the listen clip plays and the record indicator is shown.
		Play("send bear talkRecord", "frames 1 0.25");
		Assert.True(Playing("listen"));
		Assert.True(Find("recordActiveTarget").activeSelf);

		// Five 0.25 s frames after the send, recording has ended and playback runs from a clip
		// named Microphone that holds the WAV's samples.
		Play("frames 4 0.25");
		AudioSource voice = Find("audioSourceTarget").audio;
		Assert.Equal("Microphone", voice.clip.name);
		Assert.True(voice.m_playing);
		float[] loud = new float[1], quiet = new float[1];
		// Sample 100 falls in the loud first half and sample 18000 in the quiet second half; the
		// halfway mark is 12000.
		voice.clip.GetData(loud, 100);
		voice.clip.GetData(quiet, 18000);
		Assert.True(loud[0] > 0.5f && quiet[0] < 0.05f);
		Assert.True(Playing("talk"));
		Assert.True(Find("playbackActiveTarget").activeSelf);
		Assert.False(Find("recordActiveTarget").activeSelf);

		// Playback lasts as long as the one-second recording: it is still active after three more
		// frames and off after the fourth.
		Play("frames 3 0.25");
		Assert.True(Find("playbackActiveTarget").activeSelf);
		Play("frames 1 0.25");
		Assert.False(Find("playbackActiveTarget").activeSelf);
	}

	[Fact]
	public void SecondTalkRecordStopsEarlyAndPlaysBack()
	{
		Talker();
		// With recordDuration set to 5, the recording is still running after two frames, so
		// nothing plays yet.
		Play("set bear PlaybackInteraction.recordDuration 5", "send bear talkRecord", "frames 2 0.25");
		Assert.False(Find("audioSourceTarget").audio.m_playing);

		// A second talkRecord ends the recording early, and playback starts straight away.
		Play("send bear talkRecord", "frames 1 0.25");
		Assert.True(Find("audioSourceTarget").audio.m_playing);
		Assert.True(Playing("talk"));
		Play("send bear talkPlayback"); // the stop press
		// talkPlayback during playback stops the voice and hides the playback indicator.
		Assert.False(Find("audioSourceTarget").audio.m_playing);
		Assert.False(Find("playbackActiveTarget").activeSelf);
	}

	[Fact]
	public void IdlesWaitWhileRecordingAndPlayingThenSwitchWhenTheClipHasPlayed()
	{
		Talker();
		Play("send bear talkRecord", "frames 11 0.25"); // 1.25 s recording, 1 s playback, 0.75 s idle
		// The bear's own AudioSource has no clip yet, because no idle sound starts before the idle
		// clip has finished.
		Assert.Null(Find("bear").audio.clip);

		// Two more frames pass the idle's end. The idle that follows plays its matching hum (humA
		// with idleA, humB with idleB), and the index taken from the clip name checks that
		// pairing.
		Play("frames 2 0.25");
		AudioSource audio = Find("bear").audio;
		Assert.True(audio.m_playing);
		int idle = audio.clip.name == "humA" ? 0 : 1;
		Assert.True(Playing(idle == 0 ? "idleA" : "idleB"));
	}

	// ---- Throwing ----

	// A thrower at the origin throwing copies of `ball`, renamed "thrown".
	private void Thrower(float tidyAfter = 5f)
	{
		// The template ball sits at y=-1000, out of the way. Its copies are renamed thrown and are
		// destroyed by objectTidy tidyAfter seconds later, while the template keeps its own name.
		// velMax caps the launch speed, and throwRespawmTime is the wait before the throw button
		// is shown again.
		Play("new ball", "add ball Rigidbody", "add ball Collider", "add ball objectTidy",
			"set ball objectTidy.tidyName thrown", "set ball objectTidy.timeToDestroy " + tidyAfter,
			"set ball Transform.position 0,-1000,0",
			"new thrower", "add thrower objectThrow", "set thrower objectThrow.thrownObject ball",
			"set thrower objectThrow.throwForce 8", "set thrower objectThrow.velMax 5",
			"set thrower objectThrow.throwPosOffset 0,0,-1", "set thrower objectThrow.thrownObjectName thrown",
			"set thrower objectThrow.throwRespawmTime 1");
	}

	[Fact]
	public void SwipeThrowsTheBodyFromTheOffsetAndNoMoreUntilTheButtonRespawns()
	{
		Thrower();
		// A rightward swipe at speed 9 throws at once, and the copy appears at the thrower plus
		// throwPosOffset, that is (0,0,-1).
		Play("play", "gesture OnFingerSwipe 0 0,0 Right 9 0,0");
		Assert.Equal(new Vector3(0, 0, -1), Find("thrown").transform.position);
		Play("frames 1");

		AudioSource audio = Find("thrower").audio;
		Assert.Equal("throwSound", audio.m_lastOneShot.name);
		Assert.InRange(audio.pitch, 0.9f, 1.2f);
		Rigidbody thrown = Find("thrown").rigidbody;
		// The thrown copy gets a mass of 0.1.
		Assert.Equal(0.1f, thrown.mass);
		Vector3 v = thrown.m_velocity;
		Assert.True(v.x < -5f && Math.Abs(v.y) < 1f && v.z < -5f); // x mirrored, tilted toward -z
		Assert.False(Find("throwUItarget").renderer.enabled);
		Assert.False(Find("throwUItarget").collider.enabled);
		// A swipe while the button is hidden throws nothing.
		Play("gesture OnFingerSwipe 0 0,0 Up 9 0,0", "frames 1");
		Assert.Equal(1, CountObjects("thrown"));

		// After 30 frames the respawn time has passed and the button's renderer and collider are
		// back, so the next swipe adds a second copy.
		Play("frames 30");
		Assert.True(Find("throwUItarget").renderer.enabled);
		Assert.True(Find("throwUItarget").collider.enabled);
		Play("gesture OnFingerSwipe 0 0,0 Up 9 0,0");
		Assert.Equal(2, CountObjects("thrown"));
	}

	[Fact]
	public void ThrowSpeedIsCappedAtVelMax()
	{
		Thrower();
		// The throw from a swipe at speed 5 gives the reference speed; the later throw at speed 50
		// must come out with the same magnitude, to three places.
		Play("play", "gesture OnFingerSwipe 0 0,0 Up 5 0,0", "frames 1");
		float atMax = Find("thrown").rigidbody.m_velocity.magnitude;
		// Renaming the first copy keeps Find("thrown") pointed at the second, and 31 frames pass
		// the one-second respawn.
		Play("set thrown Transform.name first", "frames 31", "gesture OnFingerSwipe 0 0,0 Up 50 0,0", "frames 1");
		Assert.Equal(atMax, Find("thrown").rigidbody.m_velocity.magnitude, 3);
	}

	[Fact]
	public void TidyDestroysOnlyRenamedCopiesAfterItsTime()
	{
		Thrower(1f);
		// Fire is invoked through the player with a position and 4, skipping the swipe. With
		// tidyAfter 1, four 0.25 s frames reach 1 s and the copy still exists; the fifth frame
		// removes it, while the template, which also carries objectTidy, remains.
		Play("play", "get thrower objectThrow.Fire 0,0,-1 4", "frames 4 0.25");
		Assert.NotNull(Find("thrown"));
		Play("frames 1 0.25");
		Assert.Null(Find("thrown"));
		Assert.NotNull(Find("ball"));
	}

	// A target above and ahead of the thrower, in the path of a throw swiped upward.
	private void Target(string hittingName)
	{
		// The target stands at (0,4,-5), in the path of an upward swipe from the origin, and 15
		// frames give the copy time to arrive. Only a body named hittingName counts as a hit. Each
		// charPositions entry is read by the test as (x bound, y, z): the character lands at that
		// z with |x| no more than the first value.
		Thrower();
		Play("new bear", "clip bear idleA 1", "clip bear idleB 1", "clip bear hit 1", "set bear Animation.wrapMode Loop",
			"new target", "set target Transform.position 0,4,-5", "add target Rigidbody", "add target Collider", "add target tossHit",
			"set target tossHit.characterTarget bear", "set target tossHit.hittingObjectName " + hittingName,
			"set target tossHit.explodedObjectRename boom", "set target tossHit.charPositions 2,0,5;3,0,8",
			"set target tossHit.idleAnims idleA;idleB", "set target tossHit.charHitAnims hit",
			"set target tossHit.tauntAudio tauntA;tauntB", "set target tossHit.transformOffset 0,1,0", "play",
			"gesture OnFingerSwipe 0 0,0 Up 9 0,0", "frames 15");
	}

	[Fact]
	public void HitByTheThrownBodyReactsExplodesThenMovesTheCharacterWithATaunt()
	{
		Target("thrown");
		GameObject target = Find("target");
		Assert.True(Playing("hit", "bear"));
		// The hit sound is one of the clips whose names start hitSound_, so only the prefix is
		// checked.
		Assert.StartsWith("hitSound_", target.audio.clip.name);
		Assert.True(target.audio.m_playing);
		// A hit raises the target's mass and drag to 2, from the mass of 1 seen in the ignored-hit
		// test.
		Assert.Equal(2f, target.rigidbody.mass);
		Assert.Equal(2f, target.rigidbody.drag);
		GameObject boom = Find("boom");
		Assert.NotNull(boom);
		// The explosion copy, renamed boom, appears above the target.
		Assert.True(boom.transform.position.y > target.transform.position.y);

		// Sixty frames later the thrown copy has been tidied away, the bear stands at one of the
		// charPositions, and a taunt plays over an idle.
		Play("frames 60");
		Assert.Null(Find("thrown"));
		Vector3 at = Find("bear").transform.position;
		Assert.True((at.z == 5f && Math.Abs(at.x) <= 2f) || (at.z == 8f && Math.Abs(at.x) <= 3f));
		Assert.StartsWith("taunt", target.audio.clip.name);
		Assert.True(Playing("idleA", "bear") || Playing("idleB", "bear"));
	}

	[Fact]
	public void HitByABodyOfAnotherNameIsIgnored()
	{
		Target("rock");
		// A mass still at 1 shows the hit was never handled.
		Assert.Equal(1f, Find("target").rigidbody.mass);
		Assert.False(Find("bear").animation["hit"].enabled);
		Assert.Null(Find("boom"));
	}

	// ---- Level loading, the photo booth, the swipe adapter ----

	[Fact]
	public void LoadLevelLogsLoadingCompleteAfterTheLevelLoads()
	{
		// One frame is not enough: the message comes only after the level has loaded in the
		// following frame.
		Play("new loader", "add loader loadLevel", "set loader loadLevel.levelName Main", "frames 1");
		Assert.DoesNotContain("Loading complete", Output);
		Play("frames 1");
		Assert.Contains("[Application] Loaded level Main" + Environment.NewLine + "Loading complete", Output);
	}

	[Fact]
	public void PhotoBoothHoldsItsDataInARunningScene()
	{
		// Two ARscale entries are set as a semicolon list. Three frames show the component running
		// in a live scene without logging anything.
		Play("new booth", "add booth PhotoBooth", "set booth PhotoBooth.ARscale 1,1,1;2,2,2", "frames 3");
		PhotoBooth booth = Find("booth").GetComponent<PhotoBooth>();
		Assert.Equal(new Vector3(2, 2, 2), booth.ARscale[1]);
		// CAPTUREtarget resolves to the scene object of that name.
		Assert.Equal(Find("CAPTUREtarget"), booth.CAPTUREtarget);
		Assert.Equal("", Output);
	}

	[Fact]
	public void SwipeAdapterCallsTheListenerWithoutTheMoveVector()
	{
		string heard = null;
		SwipeListener listener = (finger, start, direction, velocity) => heard = finger + " " + start + " " + direction + " " + velocity;
		// The adapter type is found by name in the assembly that declares SwipeListener, and its
		// static Adapt method wraps a listener in a FingerSwipeEventHandler.
		Type adapter = typeof(SwipeListener).Assembly.GetType("SwipeEventAdapter");
		FingerGestures.FingerSwipeEventHandler handler =
			(FingerGestures.FingerSwipeEventHandler)adapter.GetMethod("Adapt").Invoke(null, new object[] { listener });

		// The handler takes five arguments. The move vector (-40,0) is dropped, and the listener
		// hears only finger, start, direction and velocity.
		handler(1, new Vector2(10, 20), FingerGestures.SwipeDirection.Left, 3.5f, new Vector2(-40, 0));
		Assert.Equal("1 " + new Vector2(10, 20) + " Left 3.5", heard);
	}
}
