/*
 * Runs a 13-key sound keyboard in which a key press plays the selected audio clip at that key's
 * pitch and triggers the selected animation on the character, an optional character prop and an
 * optional per-sound prop. The 20 selection methods each pick a random animation clip and a random
 * audio clip from their own pair of arrays. They also switch the highlighted UI entry and the text
 * displays, and the first eight may swap in a matching prop. Selections 5–8, 11–14 and 16–20 first
 * check whether pack_01 is purchased and only prompt for it if not. Start must run before any key
 * press, because the note methods read activeClip, keyboardCLIPAnimToPlay and activeSound as the
 * selection methods last set them. Between presses, Update crossfades to a new idle animation
 * after about 3 seconds without input.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundsPack01 : MonoBehaviour 
{
	/// <summary>
	/// Every note and idle call animates this object by clip name, so its Animation component must
	/// hold clips with the same names as the chosen animation and idle clips.
	/// </summary>
	public GameObject character;
	/// <summary>
	/// Optional: when it is null the note and idle methods skip it. When set, it is played with the
	/// same clip names as character.
	/// </summary>
	public GameObject characterProp;	
	/// <summary>
	/// Indexed 0 to 12 by the note methods, so it needs at least 13 entries, each with an
	/// AudioSource. Each key plays on its own source, so notes on different keys can overlap.
	/// </summary>
	public GameObject[] keyboardKey;
	/// <summary>
	/// Indexed by activeSound, which the selection methods set to values from 0 to 19, so it needs
	/// 20 entries. Exactly one entry is meant to be shown at a time.
	/// </summary>
	public GameObject[] activeSoundsUI;	

	/// <summary>
	/// One animation set per selection method, in order: sound01 reads set 01, and so on. A set
	/// must not be empty, because Random.Range(0, 0) returns 0 and reading element 0 of an empty
	/// array throws.
	/// </summary>
	public AnimationClip[] animSounds01Clips;
	public AnimationClip[] animSounds02Clips;	
	public AnimationClip[] animSounds03Clips;
	public AnimationClip[] animSounds04Clips;
	public AnimationClip[] animSounds05Clips;
	public AnimationClip[] animSounds06Clips;
	public AnimationClip[] animSounds07Clips;
	public AnimationClip[] animSounds08Clips;
	public AnimationClip[] animSounds09Clips;
	public AnimationClip[] animSounds10Clips;
	public AnimationClip[] animSounds11Clips;
	public AnimationClip[] animSounds12Clips;
	public AnimationClip[] animSounds13Clips;
	public AnimationClip[] animSounds14Clips;
	public AnimationClip[] animSounds15Clips;
	public AnimationClip[] animSounds16Clips;
	public AnimationClip[] animSounds17Clips;
	public AnimationClip[] animSounds18Clips;
	public AnimationClip[] animSounds19Clips;
	public AnimationClip[] animSounds20Clips;

	/// <summary>
	/// Audio sets that run parallel to the animation sets. The audio index is drawn separately from
	/// the animation index, so with 3 animations and 5 clips any of the 15 pairings can come up.
	/// </summary>
	public AudioClip[] audioSounds01Clips;
	public AudioClip[] audioSounds02Clips;
	public AudioClip[] audioSounds03Clips;
	public AudioClip[] audioSounds04Clips;
	public AudioClip[] audioSounds05Clips;
	public AudioClip[] audioSounds06Clips;
	public AudioClip[] audioSounds07Clips;
	public AudioClip[] audioSounds08Clips;
	public AudioClip[] audioSounds09Clips;
	public AudioClip[] audioSounds10Clips;
	public AudioClip[] audioSounds11Clips;
	public AudioClip[] audioSounds12Clips;
	public AudioClip[] audioSounds13Clips;
	public AudioClip[] audioSounds14Clips;
	public AudioClip[] audioSounds15Clips;
	public AudioClip[] audioSounds16Clips;
	public AudioClip[] audioSounds17Clips;
	public AudioClip[] audioSounds18Clips;
	public AudioClip[] audioSounds19Clips;
	public AudioClip[] audioSounds20Clips;

	/// <summary>
	/// AudioSource.pitch for each key, matched to keyboardKey by index. The note methods read
	/// indices 0 to 12, so at least 13 values are needed.
	/// </summary>
	public float[] pitchNote;
	
	/// <summary>
	/// Idle animations come from idleAnimationClips at random when no prop is active. Otherwise
	/// idlePropAnimationClips is read at activeSound, which is 0 to 7 in that case, and a null
	/// entry there skips the idle.
	/// </summary>
	public AnimationClip[] idleAnimationClips;
	public AnimationClip[] idlePropAnimationClips;	
	
	/// <summary>
	/// Optional per-sound props, used only by selection methods sound01 to sound08. Selecting a
	/// sound whose prop is non-null shows that prop and hides the other seven.
	/// </summary>
	public GameObject sounds01Prop;
	private bool sounds01PropToggle = false;
	public GameObject sounds02Prop;
	private bool sounds02PropToggle = false;
	public GameObject sounds03Prop;
	private bool sounds03PropToggle = false;
	public GameObject sounds04Prop;
	private bool sounds04PropToggle = false;
	public GameObject sounds05Prop;
	private bool sounds05PropToggle = false;
	public GameObject sounds06Prop;
	private bool sounds06PropToggle = false;
	public GameObject sounds07Prop;
	private bool sounds07PropToggle = false;
	public GameObject sounds08Prop;	
	private bool sounds08PropToggle = false;
	
	/// <summary>
	/// The prop chosen by the last selection that had one. It stays set after b_activeProp turns
	/// false, which lets Update keep hiding it.
	/// </summary>
	private GameObject activeProp;
	
	public float crossFade = 0.5f;
	/// <summary>
	/// Fade time in seconds for the idle switch that Update starts through playNewRandomIdle.
	/// </summary>
	public float idleCrossFade = 0.75f;
	
	/// <summary>
	/// True only after sound01–08 selected a non-null prop. It gates every use of activeProp, so
	/// activeProp is never touched while it is null.
	/// </summary>
	private bool b_activeProp;	
	
	int index = 0;
	/// <summary>
	/// Random indices into the current sound's animation and audio arrays. Only the clip name and
	/// clip drawn from them are used afterwards.
	/// </summary>
	int keyboardAnimToPlay;	
	/// <summary>
	/// Name of the current key animation, passed to PlayQueued on every key press.
	/// </summary>
	string keyboardCLIPAnimToPlay;
	int keyboardAudioToPlay;
	/// <summary>
	/// Index of the current selection (0 for sound01 up to 19 for sound20). It selects the UI entry
	/// and the prop idle clip.
	/// </summary>
	int activeSound;
	/// <summary>
	/// Clip that every key assigns to its own AudioSource before playing.
	/// </summary>
	AudioClip activeClip;
	int idleAnimToPlay;
	/// <summary>
	/// Seconds since the last key press or idle change. It is reset by the note methods and by
	/// Update.
	/// </summary>
	float idleTimer;
	
	public GUIText textDisplay;
	public GUIText audioTextDisplay;
	int i;
	/// <summary>
	/// Reused for every analytics call and cleared before each fill, so no key from an earlier call
	/// is carried into the next event.
	/// </summary>
	private Dictionary<string, string> m_EventDict = new Dictionary<string, string>();
	
	/// <summary>
	/// Sets up the same state sound01 would, but without showing a prop or playing the preview.
	/// playRandomIdle runs first while b_activeProp is still false, so it draws from the plain idle
	/// pool.
	/// </summary>
	void Start()
	{
		playRandomIdle();
		activeSound = 0;
		// Requires the 01 animation and audio sets to be non-empty. An empty set makes the index 0
		// and the lookups below throw.
		keyboardAnimToPlay = Random.Range(0, animSounds01Clips.Length);
		keyboardAudioToPlay = Random.Range(0, audioSounds01Clips.Length);
		// Keys play activeClip, the clip shown in the text display, until a set method is called.
		activeClip = audioSounds01Clips[keyboardAudioToPlay];
		// Assigns the clip to this object's AudioSource without playing it. Previews play only
		// when a selection method runs.
		audio.clip = audioSounds01Clips[keyboardAudioToPlay];
		keyboardCLIPAnimToPlay = animSounds01Clips[keyboardAnimToPlay].name;
		// activeSound is 0 here, so this matches the UI entry that OnEnable showed.
		activeSoundsUI[0].SetActiveRecursively(true);		
		textDisplay.text = "anim: "+animSounds01Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds01Clips[keyboardAudioToPlay].name;		
		idleTimer = 0.0f;
	}
	
	/// <summary>
	/// On first enable this runs before Start with activeSound at its default of 0. After that it
	/// re-shows the UI entry of the last selection and logs the mode start each time the component
	/// is enabled.
	/// </summary>
	void OnEnable()
	{

		activeSoundsUI[activeSound].SetActiveRecursively(true);
		m_EventDict.Clear();
		// The only property sent with the event. The same pair is written before every
		// RecordEventWithProperties call in this class.
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("keyboardModeStarted", m_EventDict);
		
	}
	
	/// <summary>
	/// Hides only the current selection's UI entry, which is the one OnEnable or a selection method
	/// showed.
	/// </summary>
	void OnDisable()
	{	
		activeSoundsUI[activeSound].SetActiveRecursively(false);
	}
	
	void Update()
	{	
		// The int overload of Random.Range excludes its upper bound, so each frame draws 3 or 4.
		// With idleTimer at 3.2, a frame that draws 3 passes, so the switch comes shortly after 3
		// seconds and once the timer passes 4 it fires on the next frame.
		if(idleTimer > Random.Range(3,5))
		{
			playNewRandomIdle();
			idleTimer = 0.0f;
		}
		// Added after the check, so a reset above starts the new count from this frame's delta.
		idleTimer+=Time.deltaTime;
		
		// Hides the last prop every frame once a selection without a prop (sound09 onwards, or
		// sound01–08 with a null prop) has cleared b_activeProp. activeProp is null until some
		// prop has been chosen.
		if(!b_activeProp && activeProp != null)
		{
			activeProp.SetActiveRecursively(false);
		}
	}	
	
	/// <summary>
	/// Key 0 with pitchNote[0]. Resetting idleTimer stops Update from crossfading over the note.
	/// Assigning the clip and calling Play restarts this key's source from the start. PlayNow
	/// starts the key animation at once, and playRandomIdle then queues an idle with CompleteOthers
	/// so it begins when the key animation ends.
	/// </summary>
	void soundPack01PlayNoteC1()
	{
		idleTimer = 0.0f;
		keyboardKey[0].audio.pitch = pitchNote[0];
		keyboardKey[0].audio.clip = activeClip;
		keyboardKey[0].audio.Play();
		// Re-shows the current UI entry on every press, in case something else hid it.
		activeSoundsUI[activeSound].SetActiveRecursively(true);
	
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		// This key checks the clip name as well as characterProp. The other keys check only
		// characterProp.
		if(characterProp!=null && keyboardCLIPAnimToPlay!=null)
		{		
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		// The prop needs an Animation component holding a clip with the same name as the key
		// animation.
		if(b_activeProp)
		{
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		// Queued after the PlayNow call, so the idle waits for the key animation instead of
		// replacing it.
		playRandomIdle();	
	}
	
	/// <summary>
	/// Key 1 with pitchNote[1]. The steps match the other note methods: reset idleTimer, set pitch
	/// and clip, play, show UI, animate, then queue an idle.
	/// </summary>
	void soundPack01PlayNoteD()
	{
		idleTimer = 0.0f;
		keyboardKey[1].audio.pitch = pitchNote[1];
		keyboardKey[1].audio.clip = activeClip;
		keyboardKey[1].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 2 with pitchNote[2], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteE()
	{
		idleTimer = 0.0f;
		keyboardKey[2].audio.pitch = pitchNote[2];
		keyboardKey[2].audio.clip = activeClip;
		keyboardKey[2].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);	
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);		
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 3 with pitchNote[3]. Pitch is written before Play, so the new value applies to this
	/// note.
	/// </summary>
	void soundPack01PlayNoteF()
	{
		idleTimer = 0.0f;
		keyboardKey[3].audio.pitch = pitchNote[3];
		keyboardKey[3].audio.clip = activeClip;
		keyboardKey[3].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 4 with pitchNote[4], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteG()
	{
		idleTimer = 0.0f;
		keyboardKey[4].audio.pitch = pitchNote[4];
		keyboardKey[4].audio.clip = activeClip;
		keyboardKey[4].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{			
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 5 with pitchNote[5], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteA()
	{
		idleTimer = 0.0f;
		keyboardKey[5].audio.pitch = pitchNote[5];
		keyboardKey[5].audio.clip = activeClip;
		keyboardKey[5].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);	
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 6 with pitchNote[6], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteB()
	{
		idleTimer = 0.0f;
		keyboardKey[6].audio.pitch = pitchNote[6];
		keyboardKey[6].audio.clip = activeClip;
		keyboardKey[6].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);	
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{			
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 7 with pitchNote[7], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteC2()
	{
		idleTimer = 0.0f;
		keyboardKey[7].audio.pitch = pitchNote[7];
		keyboardKey[7].audio.clip = activeClip;
		keyboardKey[7].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 8 with pitchNote[8]. This and the next four methods cover indices 8 to 12, the last
	/// entries that keyboardKey and pitchNote must hold.
	/// </summary>
	void soundPack01PlayNoteBL1()
	{
		idleTimer = 0.0f;
		keyboardKey[8].audio.pitch = pitchNote[8];
		keyboardKey[8].audio.clip = activeClip;
		keyboardKey[8].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);	

		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);		
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 9 with pitchNote[9], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteBL2()
	{
		idleTimer = 0.0f;
		keyboardKey[9].audio.pitch = pitchNote[9];
		keyboardKey[9].audio.clip = activeClip;
		keyboardKey[9].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);	
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{			
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 10 with pitchNote[10], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteBL3()
	{
		idleTimer = 0.0f;
		keyboardKey[10].audio.pitch = pitchNote[10];
		keyboardKey[10].audio.clip = activeClip;
		keyboardKey[10].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);	

		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);		
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 11 with pitchNote[11], following the same steps as the other keys.
	/// </summary>
	void soundPack01PlayNoteBL4()
	{
		idleTimer = 0.0f;
		keyboardKey[11].audio.pitch = pitchNote[11];
		keyboardKey[11].audio.clip = activeClip;
		keyboardKey[11].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{			
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Key 12 with pitchNote[12], the highest index any key reads.
	/// </summary>
	void soundPack01PlayNoteBL5()
	{
		idleTimer = 0.0f;
		keyboardKey[12].audio.pitch = pitchNote[12];
		keyboardKey[12].audio.clip = activeClip;
		keyboardKey[12].audio.Play();
		activeSoundsUI[activeSound].SetActiveRecursively(true);		
		
		character.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		if(characterProp!=null)
		{
			characterProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		if(b_activeProp)
		{		
			activeProp.animation.PlayQueued(keyboardCLIPAnimToPlay, QueueMode.PlayNow);
		}
		playRandomIdle();
	}
	
	/// <summary>
	/// Queues the idle with CompleteOthers, so it starts only after the current animation finishes.
	/// The random draw is replaced by activeSound when a prop is active: with sound04's prop,
	/// activeSound is 3 and idlePropAnimationClips[3] is used. idlePropAnimationClips therefore
	/// needs an entry at each index from 0 to 7 whose prop may be shown.
	/// </summary>
	void playRandomIdle()
	{		
		idleAnimToPlay = Random.Range(0, idleAnimationClips.Length);	
		if(b_activeProp)
		{
			idleAnimToPlay = activeSound;
			
			// Each target is skipped when the prop idle entry is null, so a prop sound can leave
			// its idle empty.
			if(idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				character.animation.PlayQueued(idlePropAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
			}
			if(characterProp != null && idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				characterProp.animation.PlayQueued(idlePropAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
			}
			if(b_activeProp && idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				activeProp.animation.PlayQueued(idlePropAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
			}
		}
		else
		{
			// The random index is drawn from idleAnimationClips.Length only, but the last check
			// below also reads idlePropAnimationClips at that index.
			character.animation.PlayQueued(idleAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
			// characterProp follows the character with the same idle name.
			if(characterProp != null)
			{
				characterProp.animation.PlayQueued(idleAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
			}
			if(b_activeProp && idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				activeProp.animation.PlayQueued(idleAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
			}
		}		
	}
	
	/// <summary>
	/// Makes the same choice of idle as playRandomIdle, but CrossFade blends from the current
	/// animation over idleCrossFade seconds instead of waiting for it to end. Only Update calls it,
	/// after the idle timer runs out.
	/// </summary>
	void playNewRandomIdle()
	{		
		idleAnimToPlay = Random.Range(0, idleAnimationClips.Length);	
		if(b_activeProp)
		{
			idleAnimToPlay = activeSound;
			
			if(idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				character.animation.CrossFade(idlePropAnimationClips[idleAnimToPlay].name, idleCrossFade);
			}
			if(characterProp != null && idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				characterProp.animation.CrossFade(idlePropAnimationClips[idleAnimToPlay].name, idleCrossFade);
			}
			if(b_activeProp && idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				activeProp.animation.CrossFade(idlePropAnimationClips[idleAnimToPlay].name, idleCrossFade);
			}
		}
		else
		{
			// Blends the character toward a random entry of the plain idle pool, which must be
			// non-empty.
			character.animation.CrossFade(idleAnimationClips[idleAnimToPlay].name, idleCrossFade);
			if(characterProp != null)
			{
				characterProp.animation.CrossFade(idleAnimationClips[idleAnimToPlay].name, idleCrossFade);
			}
			if(b_activeProp && idlePropAnimationClips[idleAnimToPlay]!=null)
			{
				activeProp.animation.CrossFade(idleAnimationClips[idleAnimToPlay].name, idleCrossFade);
			}
		}		
	}	
	
	/// <summary>
	/// Selection 0: draws new indices, moves the UI highlight, previews the audio on this object's
	/// source and updates the key state and text. It then swaps in sounds01Prop when one is set.
	/// Later key presses use activeClip and keyboardCLIPAnimToPlay as set here.
	/// </summary>
	void soundPack01sound01()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds01Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds01Clips.Length);
		// The old entry must be hidden before activeSound changes. Hiding it after the change
		// would hide the entry that was just shown.
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[0].SetActiveRecursively(true);
		// Storing 0 unconditionally would have the same effect as this guard.
		if(activeSound!=0)
		{
			activeSound=0;
		}
		audio.clip = audioSounds01Clips[keyboardAudioToPlay];
		activeClip = audioSounds01Clips[keyboardAudioToPlay];
		// Plays the chosen clip once as a preview. The keys later play it on their own
		// AudioSources.
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds01Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds01Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds01Clips[keyboardAudioToPlay].name;
		// With a prop, activeProp and b_activeProp change and the other seven props are hidden.
		// Without one, b_activeProp goes false, and Update hides whatever prop was active on the
		// next frame.
		if(sounds01Prop!=null)
		{
			activeProp = sounds01Prop;
			b_activeProp = true;
			sounds01Prop.SetActiveRecursively(true);
			if(sounds02Prop!=null)
			{
				sounds02Prop.SetActiveRecursively(false);
			}
			if(sounds03Prop!=null)
			{
				sounds03Prop.SetActiveRecursively(false);
			}
			if(sounds04Prop!=null)
			{
				sounds04Prop.SetActiveRecursively(false);
			}
			if(sounds05Prop!=null)
			{
				sounds05Prop.SetActiveRecursively(false);
			}	
			if(sounds06Prop!=null)
			{
				sounds06Prop.SetActiveRecursively(false);
			}
			if(sounds07Prop!=null)
			{
				sounds07Prop.SetActiveRecursively(false);
			}
			if(sounds08Prop!=null)
			{
				sounds08Prop.SetActiveRecursively(false);
			}
		}
		else
		{
			// activeProp keeps its old value here, so Update can still find it and hide it.
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 1, which reads the 02 sets and offers sounds02Prop. It runs the same steps as
	/// sound01.
	/// </summary>
	void soundPack01sound02()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds02Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds02Clips.Length);
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[1].SetActiveRecursively(true);
		if(activeSound!=1)
		{
			activeSound=1;
		}
		audio.clip = audioSounds02Clips[keyboardAudioToPlay];
		activeClip = audioSounds02Clips[keyboardAudioToPlay];
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds02Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds02Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds02Clips[keyboardAudioToPlay].name;
		// Shows sounds02Prop and hides each of the other seven that is set.
		if(sounds02Prop!=null)
		{
			activeProp = sounds02Prop;
			b_activeProp = true;
			sounds02Prop.SetActiveRecursively(true);
			if(sounds01Prop!=null)
			{
				sounds01Prop.SetActiveRecursively(false);
			}
			if(sounds03Prop!=null)
			{
				sounds03Prop.SetActiveRecursively(false);
			}
			if(sounds04Prop!=null)
			{
				sounds04Prop.SetActiveRecursively(false);
			}
			if(sounds05Prop!=null)
			{
				sounds05Prop.SetActiveRecursively(false);
			}
			if(sounds06Prop!=null)
			{
				sounds06Prop.SetActiveRecursively(false);
			}
			if(sounds07Prop!=null)
			{
				sounds07Prop.SetActiveRecursively(false);
			}
			if(sounds08Prop!=null)
			{
				sounds08Prop.SetActiveRecursively(false);
			}			
		}
		else
		{
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 2, which reads the 03 sets and offers sounds03Prop. It runs the same steps as
	/// sound01.
	/// </summary>
	void soundPack01sound03()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds03Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds03Clips.Length);
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[2].SetActiveRecursively(true);
		if(activeSound!=2)
		{
			activeSound=2;	
		}		
		audio.clip = audioSounds03Clips[keyboardAudioToPlay];
		activeClip = audioSounds03Clips[keyboardAudioToPlay];
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds03Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds03Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds03Clips[keyboardAudioToPlay].name;
		if(sounds03Prop!=null)
		{		
			activeProp = sounds03Prop;
			b_activeProp = true;
			sounds03Prop.SetActiveRecursively(true);
			if(sounds01Prop!=null)
			{
				sounds01Prop.SetActiveRecursively(false);
			}
			if(sounds02Prop!=null)
			{
				sounds02Prop.SetActiveRecursively(false);
			}
			if(sounds04Prop!=null)
			{
				sounds04Prop.SetActiveRecursively(false);
			}
			if(sounds05Prop!=null)
			{
				sounds05Prop.SetActiveRecursively(false);
			}
			if(sounds06Prop!=null)
			{
				sounds06Prop.SetActiveRecursively(false);
			}
			if(sounds07Prop!=null)
			{
				sounds07Prop.SetActiveRecursively(false);
			}
			if(sounds08Prop!=null)
			{
				sounds08Prop.SetActiveRecursively(false);
			}				
		}
		else
		{
			b_activeProp = false;
		}		
	}
	
	/// <summary>
	/// Selection 3, which reads the 04 sets and offers sounds04Prop. It runs the same steps as
	/// sound01.
	/// </summary>
	void soundPack01sound04()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds04Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds04Clips.Length);
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[3].SetActiveRecursively(true);
		if(activeSound!=3)
		{
			activeSound=3;	
		}
		audio.clip = audioSounds04Clips[keyboardAudioToPlay];
		activeClip = audioSounds04Clips[keyboardAudioToPlay];
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds04Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds04Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds04Clips[keyboardAudioToPlay].name;
		if(sounds04Prop!=null)
		{			
			activeProp = sounds04Prop;
			b_activeProp = true;
			sounds04Prop.SetActiveRecursively(true);
			if(sounds02Prop!=null)
			{
				sounds02Prop.SetActiveRecursively(false);
			}
			if(sounds03Prop!=null)
			{
				sounds03Prop.SetActiveRecursively(false);
			}
			if(sounds01Prop!=null)
			{
				sounds01Prop.SetActiveRecursively(false);
			}
			if(sounds05Prop!=null)
			{
				sounds05Prop.SetActiveRecursively(false);
			}		
			if(sounds06Prop!=null)
			{
				sounds06Prop.SetActiveRecursively(false);
			}
			if(sounds07Prop!=null)
			{
				sounds07Prop.SetActiveRecursively(false);
			}
			if(sounds08Prop!=null)
			{
				sounds08Prop.SetActiveRecursively(false);
			}	
		}
		else
		{
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 4, gated on pack_01. When the product is not purchased, it asks
	/// InAppPurchasingManager to buy it and records a prompt event, and no state changes, so the
	/// previous sound stays active. When the product is purchased, it runs the same steps as
	/// sound01 with the 05 sets and sounds05Prop.
	/// </summary>
	void soundPack01sound05()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			// The event name carries the selection number, so each gated selection logs a separate
			// prompt event.
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound05", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds05Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds05Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[4].SetActiveRecursively(true);
			if(activeSound!=4)
			{
				activeSound=4;	
			}
			audio.clip = audioSounds05Clips[keyboardAudioToPlay];
			activeClip = audioSounds05Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds05Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds05Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds05Clips[keyboardAudioToPlay].name;
			// Purchased path: this prop is handled the same way as in the ungated selections.
			if(sounds05Prop!=null)
			{			
				activeProp = sounds05Prop;
				b_activeProp = true;
				sounds05Prop.SetActiveRecursively(true);
				if(sounds01Prop!=null)
				{
					sounds01Prop.SetActiveRecursively(false);
				}
				if(sounds02Prop!=null)
				{
					sounds02Prop.SetActiveRecursively(false);
				}
				if(sounds03Prop!=null)
				{
					sounds03Prop.SetActiveRecursively(false);
				}
				if(sounds04Prop!=null)
				{
					sounds04Prop.SetActiveRecursively(false);
				}		
				if(sounds06Prop!=null)
				{
					sounds06Prop.SetActiveRecursively(false);
				}
				if(sounds07Prop!=null)
				{
					sounds07Prop.SetActiveRecursively(false);
				}
				if(sounds08Prop!=null)
				{
					sounds08Prop.SetActiveRecursively(false);
				}
			}
			else
			{
				b_activeProp = false;
			}	
		}
	}
	
	/// <summary>
	/// Selection 5, gated on pack_01 like sound05. The purchased path uses the 06 sets and
	/// sounds06Prop.
	/// </summary>
	void soundPack01sound06()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound06", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds06Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds06Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[5].SetActiveRecursively(true);
			if(activeSound!=5)
			{
				activeSound=5;	
			}
			audio.clip = audioSounds06Clips[keyboardAudioToPlay];
			activeClip = audioSounds06Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds06Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds06Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds06Clips[keyboardAudioToPlay].name;
			if(sounds06Prop!=null)
			{
				activeProp = sounds06Prop;
				b_activeProp = true;
				sounds06Prop.SetActiveRecursively(true);
				if(sounds02Prop!=null)
				{
					sounds02Prop.SetActiveRecursively(false);
				}
				if(sounds03Prop!=null)
				{
					sounds03Prop.SetActiveRecursively(false);
				}
				if(sounds04Prop!=null)
				{
					sounds04Prop.SetActiveRecursively(false);
				}
				if(sounds05Prop!=null)
				{
					sounds05Prop.SetActiveRecursively(false);
				}
				if(sounds01Prop!=null)
				{
					sounds01Prop.SetActiveRecursively(false);
				}
				if(sounds07Prop!=null)
				{
					sounds07Prop.SetActiveRecursively(false);
				}
				if(sounds08Prop!=null)
				{
					sounds08Prop.SetActiveRecursively(false);
				}
			}
			else
			{
				b_activeProp = false;
			}	
		}		
	}
	
	/// <summary>
	/// Selection 6, gated on pack_01. The purchased path uses the 07 sets and sounds07Prop.
	/// </summary>
	void soundPack01sound07()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";			
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound07", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds07Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds07Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[6].SetActiveRecursively(true);
			if(activeSound!=6)
			{
				activeSound=6;	
			}
			audio.clip = audioSounds07Clips[keyboardAudioToPlay];
			activeClip = audioSounds07Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds07Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds07Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds07Clips[keyboardAudioToPlay].name;
			if(sounds07Prop!=null)
			{			
				activeProp = sounds07Prop;
				b_activeProp = true;
				sounds07Prop.SetActiveRecursively(true);
				if(sounds02Prop!=null)
				{
					sounds02Prop.SetActiveRecursively(false);
				}
				if(sounds03Prop!=null)
				{
					sounds03Prop.SetActiveRecursively(false);
				}
				if(sounds04Prop!=null)
				{
					sounds04Prop.SetActiveRecursively(false);
				}
				if(sounds05Prop!=null)
				{
					sounds05Prop.SetActiveRecursively(false);
				}
				if(sounds01Prop!=null)
				{
					sounds01Prop.SetActiveRecursively(false);
				}
				if(sounds06Prop!=null)
				{
					sounds06Prop.SetActiveRecursively(false);
				}
				if(sounds08Prop!=null)
				{
					sounds08Prop.SetActiveRecursively(false);
				}
			}
			else
			{
				b_activeProp = false;
			}	
		}
	}
	
	/// <summary>
	/// Selection 7, the last one with a prop. It is gated on pack_01 and uses the 08 sets and
	/// sounds08Prop.
	/// </summary>
	void soundPack01sound08()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound08", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds08Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds08Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[7].SetActiveRecursively(true);
			if(activeSound!=7)
			{
				activeSound=7;	
			}
			audio.clip = audioSounds08Clips[keyboardAudioToPlay];
			activeClip = audioSounds08Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds08Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds08Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds08Clips[keyboardAudioToPlay].name;
			if(sounds08Prop!=null)
			{			
				activeProp = sounds08Prop;
				b_activeProp = true;
				sounds08Prop.SetActiveRecursively(true);
				if(sounds02Prop!=null)
				{
					sounds02Prop.SetActiveRecursively(false);
				}
				if(sounds03Prop!=null)
				{
					sounds03Prop.SetActiveRecursively(false);
				}
				if(sounds04Prop!=null)
				{
					sounds04Prop.SetActiveRecursively(false);
				}
				if(sounds05Prop!=null)
				{
					sounds05Prop.SetActiveRecursively(false);
				}	
				if(sounds06Prop!=null)
				{
					sounds06Prop.SetActiveRecursively(false);
				}
				if(sounds01Prop!=null)
				{
					sounds01Prop.SetActiveRecursively(false);
				}
				if(sounds07Prop!=null)
				{
					sounds07Prop.SetActiveRecursively(false);
				}
			}
			else
			{
				b_activeProp = false;
			}
		}
	}
	
	/// <summary>
	/// Selection 8 is ungated and has no prop. Clearing b_activeProp makes Update hide the last
	/// prop and sends idles back to the plain pool.
	/// </summary>
	void soundPack01sound09()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds09Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds09Clips.Length);
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[8].SetActiveRecursively(true);
		if(activeSound!=8)
		{
			activeSound=8;	
		}
		audio.clip = audioSounds09Clips[keyboardAudioToPlay];
		activeClip = audioSounds09Clips[keyboardAudioToPlay];
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds09Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds09Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds09Clips[keyboardAudioToPlay].name;
		// Cleared last, after the UI and text updates. Nothing in between reads it.
		b_activeProp = false;
	}
	
	/// <summary>
	/// Selection 9 is ungated and has no prop. It runs the same steps as sound09 with the 10 sets.
	/// </summary>
	void soundPack01sound10()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds10Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds10Clips.Length);
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[9].SetActiveRecursively(true);
		if(activeSound!=9)
		{
			activeSound=9;	
		}
		audio.clip = audioSounds10Clips[keyboardAudioToPlay];
		activeClip = audioSounds10Clips[keyboardAudioToPlay];
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds10Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds10Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds10Clips[keyboardAudioToPlay].name;
		b_activeProp = false;
	}
	
	/// <summary>
	/// Selection 10 is gated on pack_01 and has no prop. Its purchased path matches sound09 with
	/// the 11 sets.
	/// </summary>
	void soundPack01sound11()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound11", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds11Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds11Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[10].SetActiveRecursively(true);
			if(activeSound!=10)
			{
				activeSound=10;	
			}
			audio.clip = audioSounds11Clips[keyboardAudioToPlay];
			activeClip = audioSounds11Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds11Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds11Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds11Clips[keyboardAudioToPlay].name;
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 11 is gated on pack_01 and has no prop, using the 12 sets.
	/// </summary>
	void soundPack01sound12()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound12", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds12Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds12Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[11].SetActiveRecursively(true);
			if(activeSound!=11)
			{
				activeSound=11;	
			}
			audio.clip = audioSounds12Clips[keyboardAudioToPlay];
			activeClip = audioSounds12Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds12Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds12Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds12Clips[keyboardAudioToPlay].name;
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 12 is gated on pack_01 and has no prop, using the 13 sets.
	/// </summary>
	void soundPack01sound13()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound13", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds13Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds13Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[12].SetActiveRecursively(true);
			if(activeSound!=12)
			{
				activeSound=12;	
			}
			audio.clip = audioSounds13Clips[keyboardAudioToPlay];
			activeClip = audioSounds13Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds13Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds13Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds13Clips[keyboardAudioToPlay].name;
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 13 is gated on pack_01. Here the prompt event is recorded before the purchase
	/// call, whereas sound11 to sound13 make the call first.
	/// </summary>
	void soundPack01sound14()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{			
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			// m_EventDict is filled just before this call and is not touched by the purchase call
			// that follows.
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound14", m_EventDict);
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds14Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds14Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[13].SetActiveRecursively(true);
			if(activeSound!=13)
			{
				activeSound=13;	
			}
			audio.clip = audioSounds14Clips[keyboardAudioToPlay];
			activeClip = audioSounds14Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds14Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds14Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds14Clips[keyboardAudioToPlay].name;
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 14 is ungated and has no prop. It uses the 15 sets.
	/// </summary>
	void soundPack01sound15()
	{
		keyboardAnimToPlay = Random.Range(0, animSounds15Clips.Length);
		keyboardAudioToPlay= Random.Range(0, audioSounds15Clips.Length);
		activeSoundsUI[activeSound].SetActiveRecursively(false);
		activeSoundsUI[14].SetActiveRecursively(true);
		if(activeSound!=14)
		{
			activeSound=14;	
		}
		audio.clip = audioSounds15Clips[keyboardAudioToPlay];
		activeClip = audioSounds15Clips[keyboardAudioToPlay];
		audio.Play();
		keyboardCLIPAnimToPlay = animSounds15Clips[keyboardAnimToPlay].name;
		textDisplay.text = "anim: "+animSounds15Clips[keyboardAnimToPlay].name;
		audioTextDisplay.text = "audio: "+audioSounds15Clips[keyboardAudioToPlay].name;	
		b_activeProp = false;
	}
	
	/// <summary>
	/// Selection 15 is gated on pack_01 and, like sound14, records the event before the purchase
	/// call. It uses the 16 sets.
	/// </summary>
	void soundPack01sound16()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound16", m_EventDict);
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds16Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds16Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[15].SetActiveRecursively(true);
			if(activeSound!=15)
			{
				activeSound=15;	
			}
			audio.clip = audioSounds16Clips[keyboardAudioToPlay];
			activeClip = audioSounds16Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds16Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds16Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds16Clips[keyboardAudioToPlay].name;
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 16 is gated on pack_01 and has no prop, using the 17 sets.
	/// </summary>
	void soundPack01sound17()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound17", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds17Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds17Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[16].SetActiveRecursively(true);
			if(activeSound!=16)
			{
				activeSound=16;	
			}
			audio.clip = audioSounds17Clips[keyboardAudioToPlay];
			activeClip = audioSounds17Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds17Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds17Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds17Clips[keyboardAudioToPlay].name;	
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 17 is gated on pack_01 and has no prop, using the 18 sets.
	/// </summary>
	void soundPack01sound18()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound18", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds18Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds18Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[17].SetActiveRecursively(true);
			if(activeSound!=17)
			{
				activeSound=17;	
			}
			audio.clip = audioSounds18Clips[keyboardAudioToPlay];
			activeClip = audioSounds18Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds18Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds18Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds18Clips[keyboardAudioToPlay].name;	
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 18 is gated on pack_01 and has no prop, using the 19 sets.
	/// </summary>
	void soundPack01sound19()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound19", m_EventDict);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds19Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds19Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[18].SetActiveRecursively(true);
			if(activeSound!=18)
			{
				activeSound=18;	
			}
			audio.clip = audioSounds19Clips[keyboardAudioToPlay];
			activeClip = audioSounds19Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds19Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds19Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds19Clips[keyboardAudioToPlay].name;	
			b_activeProp = false;
		}
	}
	
	/// <summary>
	/// Selection 19 is the highest activeSound value and the last entry that activeSoundsUI must
	/// hold. It is gated on pack_01 and records its event before the purchase call.
	/// </summary>
	void soundPack01sound20()
	{
		if(!InAppPurchasingManager.Instance.ProductPurchased(InAppPurchasingManager.ProductType.pack_01))
		{			
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01ModePurchasePromptSound20", m_EventDict);
			InAppPurchasingManager.Instance.PurchaseIfNecessary(InAppPurchasingManager.ProductType.pack_01);
		}
		else
		{
			keyboardAnimToPlay = Random.Range(0, animSounds20Clips.Length);
			keyboardAudioToPlay= Random.Range(0, audioSounds20Clips.Length);
			activeSoundsUI[activeSound].SetActiveRecursively(false);
			activeSoundsUI[19].SetActiveRecursively(true);
			if(activeSound!=19)
			{
				activeSound=19;	
			}
			audio.clip = audioSounds20Clips[keyboardAudioToPlay];
			activeClip = audioSounds20Clips[keyboardAudioToPlay];
			audio.Play();
			keyboardCLIPAnimToPlay = animSounds20Clips[keyboardAnimToPlay].name;
			textDisplay.text = "anim: "+animSounds20Clips[keyboardAnimToPlay].name;
			audioTextDisplay.text = "audio: "+audioSounds20Clips[keyboardAudioToPlay].name;
			b_activeProp = false;
		}
	}	
	
	/// <summary>
	/// Hides the current prop only while a prop is active, which avoids touching activeProp while
	/// it is null. Nothing in this class re-hides it each frame, because Update hides the prop only
	/// when b_activeProp is false.
	/// </summary>
	void activePropOff()
	{
		if(b_activeProp)
		{
			activeProp.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Re-shows the current prop only while a prop is active. It undoes activePropOff without
	/// changing which prop is selected.
	/// </summary>
	void activePropOn()
	{
		if(b_activeProp)
		{
			activeProp.SetActiveRecursively(true);
		}
	}
}
