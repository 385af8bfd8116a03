/*
 * Drives a talking character through a state machine. It listens on the microphone and starts
 * recording once the input's loudness passes a start threshold. When the loudness drops below a
 * stop threshold, it plays the captured stretch back at the character's pitch while a talking clip
 * runs. Clicks raycast from the main camera onto the head or body spawn an effect and play a
 * matching clip and sound, or wake the character if it sleeps. Update advances the idle and sleep
 * timers each frame and runs the state switch. The AudioSource clip is shared by recording, the
 * loudness measure and playback, so the mic is ended before playback and interactions and
 * restarted once PLAYING times out.
 */
using UnityEngine;

public class InteractiveMode : MonoBehaviour {

	/// <summary>
	/// IDLE and every READY_TO_PLAY state last one frame: Update's switch starts their clip and
	/// moves on, to LISTENING or PLAYING.
	/// </summary>
	private enum E_STATE
	{
		IDLE,
		SLEEPING,
		LISTENING,
		RECORDING,
		READY_TO_PLAY,
		READY_TO_PLAY_HEADANIM,
		READY_TO_PLAY_BODYANIM,
		READY_TO_PLAY_WAKINGANIM,
		PLAYING,
	};


	E_STATE m_eState;

	
	/// <summary>
	/// SAMPLECOUNT is the window of newest samples Average measures and the size of m_fSamples;
	/// FREQUENCY turns sample positions into seconds, e.g. position 36000 is 1.5 s.
	/// </summary>
	const int SAMPLECOUNT = 4096;
	const int FREQUENCY = 24000;
	const int MAX_SAMPLES = SAMPLECOUNT * FREQUENCY;
	/// <summary>
	/// LENGTH_SECONDS is the length of the looping mic clip, and is also added to an end time that
	/// wrapped past the clip's end.
	/// </summary>
	const int	LENGTH_SECONDS		=	10;
	/// <summary>
	/// m_fcharPitch sets the pitch of the played-back recording and divides its length when the
	/// stop time is computed, so it must not be zero.
	/// </summary>
	public float m_fcharPitch = 0.8f;
	float[] m_fSamples = new float[ SAMPLECOUNT ];
	public GameObject m_CharacterTarget;
	public GameObject m_CharacterPropTarget;
	public GameObject[] idleProp;
	
	float m_maxRecordingTime = 10.0f;
	float m_fStart, m_fEnd;
	/// <summary>
	/// m_fStopTime is the Time.time after which PLAYING returns to IDLE; it is set by the end of a
	/// recording or by PlayRandomAnim for interaction clips.
	/// </summary>
	public float m_fStopTime;
	/// <summary>
	/// These are thresholds on the RMS level from Average: above the start level recording begins,
	/// below the stop level it ends.
	/// </summary>
	public float m_fStartVol = 0.025f, m_fStopVol = 0.0015f;	// for iPhone settings
	public float m_fStartVol_EDITOR = 0.035f, m_fStartVol_IPHONE = 0.01f, m_fStartVol_IPAD = 0.01f;
	public float m_fStopVol_EDITOR = 0.05f, m_fStopVol_IPHONE = 0.0015f, m_fStopVol_IPAD = 0.004f;
	public float m_fStopTimeDelay_IPAD = 1.25f, m_fStopTimeDelay_IPHONE = 1.25f;
	
	/// <summary>
	/// m_BounceTimer counts seconds since the last accepted click; clicks less than 0.02 s after
	/// one are dropped.
	/// </summary>
	private float m_fAverage, m_BounceTimer;
	
	const string MIC_TAG = "Built-in Microphone";
	
	float m_fPitch = 0.8f;
	
	public GUIText animTextDisplay;
	public GUIText idleTimeDisplay;
	public GUIText stateDisplay;
	
	public float sleepingTime = 5.0f;
	
	float idleTimer;
	float sleepTimer;
	
	int idleAnimToPlay;
	/// <summary>
	/// Starting at 100 means the first idle pick is not treated as a repeat unless there are more
	/// than 100 idle clips.
	/// </summary>
	int currentIdle = 100;
	
	float idlePropTimer;
	float idlePropStartTime;
	/// <summary>
	/// idlePropToggle is true while an idle prop is shown; while it is set, Update does not pick a
	/// new idle.
	/// </summary>
	bool idlePropToggle;
	
	GameObject activeProp;
	
	
	public GameObject m_CharacterHeadTarget;
	public GameObject m_CharacterBodyTarget;
	public GameObject cartoonHeadFXobject;
	public Vector3 cartoonHeadObjectTransformOffset;	// a way to have FX head just spawn above head
	
	public GameObject cartoonBodyFXobject;
	public Vector3 cartoonBodyObjectTransformOffset;	// a way to have FX body just spawn above body
	
	float m_idleLength = 1.5f;
	
	public AnimationClip m_animClipSleeping;
	public AudioClip[] m_audioSleepingClips;
	
	public AnimationClip[] m_animClipIdle;
	public AnimationClip[] m_animPropClipIdle;
	
	public AnimationClip[] m_animClipListening;
	public AnimationClip[] m_animPropClipListening;
	
	public AnimationClip[] m_animClipTalking;
	public AnimationClip[] m_animPropClipTalking;
	
	public AnimationClip[] m_animClipBodyInteraction;
	public AnimationClip[] m_animPropClipBodyInteraction;
	
	public AnimationClip[] m_animClipWakingInteraction;
	public AnimationClip[] m_animPropClipWakingInteraction;
	
	public AnimationClip[] m_animClipHeadInteraction;
	public AnimationClip[] m_animPropClipHeadInteraction;
	
	int audioToPlay;
	
	public AudioClip[] m_audioBodyInteractionClips;
	public AudioClip[] m_audioHeadInteractionClips;
	public AudioClip[] m_audioWakingInteractionClips;
	
	
	float m_fStopTimeDelay;
	
	// Use this for initialization
	void Start () {
		// The mic records in a loop into a 10 s clip at 24000 Hz, and that clip becomes the
		// AudioSource clip that Average reads and playback plays from.
		audio.clip			=	Microphone.Start( MIC_TAG, true, LENGTH_SECONDS, FREQUENCY );
		m_BounceTimer = 0;
		// The phone's delay, as the volumes above are the phone's.
		m_fStopTimeDelay = m_fStopTimeDelay_IPHONE;
		// Only the OSX editor swaps in its own thresholds; every other platform keeps the values
		// held in m_fStartVol and m_fStopVol.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			m_fStartVol = m_fStartVol_EDITOR;
			m_fStopVol = m_fStopVol_EDITOR;
		}
	}

	E_STATE State { get { return m_eState; } set { m_eState = value; } }

	/// <summary>
	/// Draws a slider and, to its right, a label with the value to four decimals, writing the moved
	/// value back through the ref parameter.
	/// </summary>
	void Slider( ref float fValue, float fMin, float fMax, string strLabel, int iX, int iY, int iWidth, int iHeight ) {

		fValue = GUI.HorizontalSlider( new Rect( iX, iY, iWidth, iHeight ), fValue, fMin, fMax );
		GUI.Label( new Rect( iX + iWidth, iY, iWidth, iHeight ), string.Format( "{0} = {1}", strLabel, fValue.ToString( "F4" ) ) );
	}


	void OnGUI() {
	}
	
	/// <summary>
	/// Starts an idle at once with PlayQueued in PlayNow mode instead of a crossfade, and shows no
	/// idle prop.
	/// </summary>
	void OnEnable()
	{
		playNewRandomIdleNow();		// will play random Idle
		
	}

	// Update is called once per frame
	void Update () {
		audio.volume = 1;
		stateDisplay.text = "state: " + State.ToString();
	
		// A new idle is picked when the timer passes the current clip's length, except while a
		// prop is shown or the character sleeps; interaction states zero idleTimer, so no pick
		// happens during them.
		if(idleTimer > m_animClipIdle[idleAnimToPlay].length && idlePropToggle == false && State != E_STATE.SLEEPING) 
		{
			
			playNewRandomIdle();
			idleTimer = 0;
		}
		
		idleTimeDisplay.text = "idleTime : " + idleTimer;
		
		// The prop is hidden once its own timer passes the idle clip's length, which lets idle
		// picking resume.
		if(idlePropToggle && idleProp[idleAnimToPlay] != null)
		{
			idlePropTimer += Time.deltaTime;
			if(idlePropTimer > m_animClipIdle[idleAnimToPlay].length)
			{
				idlePropToggle = false;
				Debug.Log("Idle Prop TURNED OFF ");
				idleProp[idleAnimToPlay].SetActiveRecursively(false);
				idlePropTimer = 0;
			}
		}
		
		if(State!= E_STATE.SLEEPING || State != E_STATE.RECORDING)
		{
			idleTimer += Time.deltaTime;
		}
		
		// Every active state zeroes sleepTimer, so sleep starts only after sleepingTime seconds
		// outside them; the looping sleep sound replaces the mic clip on the AudioSource.
		if(sleepTimer > sleepingTime && State != E_STATE.SLEEPING)
		{
			audioToPlay = Random.Range(0,m_audioSleepingClips.Length);
			audio.clip = m_audioSleepingClips[audioToPlay];
			audio.pitch = 1;
			audio.loop = true;
			audio.Play();
			sleepTimer = 0;
			State = E_STATE.SLEEPING;
			
		}
		else
		{
			sleepTimer+= Time.deltaTime;
		}
		
		// Clicks count only while listening, playing or sleeping, so a click during recording does
		// nothing.
		if (State == E_STATE.LISTENING  &&  Input.GetMouseButtonDown(0) ||
			State == E_STATE.PLAYING 	&&  Input.GetMouseButtonDown(0) ||
			State == E_STATE.SLEEPING 	&&  Input.GetMouseButtonDown(0) )
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) 
			{
				// Returning here also skips the state switch and the bounce-timer increment for
				// this frame.
				if(m_BounceTimer < 0.02f)
				{
					
					return;
				}
				m_BounceTimer =0f;
				
				Debug.Log("mouse click-object" + hit.transform);
				if (hit.transform == m_CharacterHeadTarget.transform)
				{
					
					Debug.Log("hit Head");
					
					// When asleep, a head click wakes the character instead, and turning looping
					// off lets the sleep sound end.
					if(State != E_STATE.SLEEPING)
					{
						State = E_STATE.READY_TO_PLAY_HEADANIM;
						
						// The effect spawns at the head's position plus the offset, e.g. head at
						// (0,2,0) with offset (0,0.5,0) gives (0,2.5,0), using this object's
						// rotation.
						Vector3 cartoonHeadPos = Vector3.zero;
						cartoonHeadPos.x = m_CharacterHeadTarget.transform.position.x + cartoonHeadObjectTransformOffset.x;
						cartoonHeadPos.y = m_CharacterHeadTarget.transform.position.y + cartoonHeadObjectTransformOffset.y;
						cartoonHeadPos.z = m_CharacterHeadTarget.transform.position.z + cartoonHeadObjectTransformOffset.z; 
						
		                GameObject cartoonHeadObject =  Instantiate(cartoonHeadFXobject, cartoonHeadPos, transform.rotation) as GameObject;
					}
					else
					{
						State 		=	E_STATE.READY_TO_PLAY_WAKINGANIM;
						sleepTimer 	= 	0;
						audio.loop 	= 	false;
					}
	                
					return;
				}
				
				if (hit.transform == m_CharacterBodyTarget.transform)
				{
					Debug.Log("hit Body");
					// A body click follows the head's rules: the effect is placed at the body's
					// position plus its offset, and a sleeping character is woken.
					if(State != E_STATE.SLEEPING)
					{
						State = E_STATE.READY_TO_PLAY_BODYANIM;
						Vector3 cartoonBodyPos = Vector3.zero;
						cartoonBodyPos.x = m_CharacterBodyTarget.transform.position.x + cartoonBodyObjectTransformOffset.x;
						cartoonBodyPos.y = m_CharacterBodyTarget.transform.position.y + cartoonBodyObjectTransformOffset.y;
						cartoonBodyPos.z = m_CharacterBodyTarget.transform.position.z + cartoonBodyObjectTransformOffset.z; 
						
		                GameObject cartoonBodyObject =  Instantiate(cartoonBodyFXobject, cartoonBodyPos, transform.rotation) as GameObject;
					}
					else
					{
						State 		=	E_STATE.READY_TO_PLAY_WAKINGANIM;
						sleepTimer 	= 	0;
						audio.loop 	= 	false;
					}
					return;
				}
				
			}
		}

		switch (State)
		{
			case E_STATE.IDLE:
				Debug.Log("Idle ");
				playNewRandomIdle();	
				State = E_STATE.LISTENING;
				break;
			
			// Runs every frame while asleep: the mic is ended, any idle prop hidden, and the sleep
			// clip crossfaded in.
			case E_STATE.SLEEPING:
				Microphone.End(MIC_TAG);
				activePropOff();
				if(m_CharacterPropTarget != null){
					m_CharacterPropTarget.animation.CrossFade(m_animClipSleeping.name, 0.01f);
				}
				m_CharacterTarget.animation.CrossFade( m_animClipSleeping.name, 0.8f );
				
				break;
			
			case E_STATE.LISTENING:
				// Start recording when we hear a loud sound
				m_fAverage	=	Average;
				if (m_fAverage > m_fStartVol)
				{
					Debug.Log( "Listening/Recording " );
					PlayRandomAnim(m_animClipListening, m_animPropClipListening);
					// m_fStart is seconds into the looping clip, e.g. mic position 36000 gives 1.5
					// s.
					m_fStart	=	Microphone.GetPosition( MIC_TAG ) / (float) FREQUENCY;
					State	=	E_STATE.RECORDING;
				}
				break;
				
			case E_STATE.RECORDING:
				m_fAverage	=	Average;
				// Zeroing both timers keeps idle picks and sleep from starting mid-recording.
				idleTimer = 0;
				sleepTimer = 0;
				if( m_fAverage < m_fStopVol )
				{
					m_fEnd	=	Microphone.GetPosition( MIC_TAG ) / (float) FREQUENCY;
					// A recording across the looping buffer's end ends a buffer length on.
					if( m_fEnd < m_fStart )
						m_fEnd += LENGTH_SECONDS;
					Microphone.End( MIC_TAG );
					// Playback begins half a second before the detected start, clamped to the
					// range 0 to m_fEnd, e.g. a start of 0.3 s plays from 0.
					audio.time	=	Mathf.Clamp( m_fStart - 0.5f, 0, m_fEnd );
					// Playback lasts from the play position to the end at the character's pitch, plus
					// a delay, e.g. from 1.5 s to 4.5 s at pitch 0.8 and delay 1.25 stop 5 s from now.
					m_fStopTime	=	Time.time + (m_fEnd - audio.time) / m_fcharPitch + m_fStopTimeDelay;
					Debug.Log( "Playing from " + audio.time );
					audio.pitch = m_fcharPitch;
					audio.Play();
					State	=	E_STATE.READY_TO_PLAY;
				}
				break;
				
			// The talking clip keeps the stop time computed when recording ended.
			case E_STATE.READY_TO_PLAY:
				idleTimer = 0;
				sleepTimer = 0;
				Debug.Log("playing");
				PlayRandomAnim(m_animClipTalking, m_animPropClipTalking);
				State = E_STATE.PLAYING;
				break;
				
			// PlayRandomAnim reads the state to choose the sound and the stop time, so the state
			// must change to PLAYING only after the call.
			case E_STATE.READY_TO_PLAY_HEADANIM:
				idleTimer = 0;
				sleepTimer = 0;
				Microphone.End( MIC_TAG );
				PlayRandomAnim(m_animClipHeadInteraction, m_animPropClipHeadInteraction);
				State = E_STATE.PLAYING;
				break;
				
			case E_STATE.READY_TO_PLAY_BODYANIM:
				Microphone.End( MIC_TAG );
				idleTimer = 0;
				sleepTimer = 0;
				PlayRandomAnim(m_animClipBodyInteraction, m_animPropClipBodyInteraction);
				State = E_STATE.PLAYING;
				break;
				
			case E_STATE.READY_TO_PLAY_WAKINGANIM:
				Microphone.End( MIC_TAG );
				idleTimer = 0;
				sleepTimer = 0;
				PlayRandomAnim(m_animClipWakingInteraction, m_animPropClipWakingInteraction);
				State = E_STATE.PLAYING;
				break;
				
			case E_STATE.PLAYING:
				idleTimer = 0;
				sleepTimer = 0;
				// Once the stop time passes, the mic is restarted into the AudioSource clip and
				// IDLE picks a new idle on the next frame.
				if( Time.time > m_fStopTime )
				{
					Debug.Log( "Finished playing" );
					audio.Stop();
					audio.clip = Microphone.Start( MIC_TAG, true, LENGTH_SECONDS, FREQUENCY );
					State = E_STATE.IDLE;
				}
				break;
					
		}
		
		m_BounceTimer += Time.deltaTime;
		
	}
	
	// calculate this played sound's energy
	float Average
	{
		get
		{
			// With a position of 10000, the window covers samples 5904 to 9999; a position under
			// 4096, as just after the mic starts, gives 0.
			int iPosition = Microphone.GetPosition( null );
			int	iSample = iPosition - SAMPLECOUNT;
			
			if(iSample < 0)		return 0.0f;
			if( iPosition + SAMPLECOUNT > MAX_SAMPLES )
			{
				
				audio.clip			=	Microphone.Start( MIC_TAG, true, LENGTH_SECONDS, FREQUENCY );
				return 0.0f;
			}
			
			audio.clip.GetData( m_fSamples, iSample );
			// Summing squares and taking the root of the mean gives the RMS level, e.g. every
			// sample at ±0.02 gives 0.02, above the iPhone start level 0.01 but below the editor's
			// 0.035.
			float	fTotal	=	0.0f;
			
			// calculate average
			for( int i = 0; i < SAMPLECOUNT; ++i  )
				fTotal	+=  m_fSamples[ i ] * m_fSamples[ i ] ;
			
			// get energy average
			return Mathf.Sqrt( fTotal / SAMPLECOUNT );
		}
	}
	
	
	
	/// <summary>
	/// One random index picks the character clip, the prop clip and the sound, so those arrays are
	/// matched by index; an empty array or a null clip plays nothing.
	/// </summary>
	void PlayRandomAnim(AnimationClip[] anims, AnimationClip[] propAnims)
	{
		
		if(idlePropToggle)
		{
			activePropOff();
		}

		if(anims.Length > 0)
		{
			// The int overload of Random.Range excludes the upper bound, so any clip may be picked.
			int iRandom = Random.Range(0,anims.Length);
		    if( anims[iRandom] != null )
			{
				
				// Character Animation
				if(State != E_STATE.READY_TO_PLAY_WAKINGANIM)
				{
					if(m_CharacterPropTarget != null){
						m_CharacterPropTarget.animation.PlayQueued(propAnims[iRandom].name,QueueMode.PlayNow);
					}
					m_CharacterTarget.animation.PlayQueued(anims[iRandom].name, QueueMode.PlayNow);
				}
				else
				{	// special case for waking animation to cross fade animation in (means smother transition).
					m_CharacterTarget.animation.CrossFade(anims[iRandom].name,0.75f);
					if(m_CharacterPropTarget != null){
						m_CharacterPropTarget.animation.CrossFade(propAnims[iRandom].name,0.1f);
					}
				}
				
				
				animTextDisplay.text = "anim: " + anims[iRandom].name;
				
				// Only interaction clips set the stop time, to the clip's length plus 0.15 s, e.g.
				// a 2 s clip stops PLAYING 2.15 s from now.
				if(State == E_STATE.READY_TO_PLAY_HEADANIM || State == E_STATE.READY_TO_PLAY_BODYANIM || State == E_STATE.READY_TO_PLAY_WAKINGANIM)
				{
					m_fStopTime = Time.time + anims[iRandom].length + 0.15f; 
					// play sounds for each of the respected interactions
					if(State == E_STATE.READY_TO_PLAY_HEADANIM)
					{
						// play one of the head interaction sounds
						PlayRandomAudio(m_audioHeadInteractionClips, iRandom);
					}
					if(State == E_STATE.READY_TO_PLAY_BODYANIM)
					{
						// play one of the body interaction sounds
						PlayRandomAudio(m_audioBodyInteractionClips, iRandom);
					}
					if(State == E_STATE.READY_TO_PLAY_WAKINGANIM)
					{
						// play one of the waking interaction sounds
						PlayRandomAudio(m_audioWakingInteractionClips, iRandom);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A repeat of the previous idle triggers a single re-roll, so the same clip can still come up
	/// twice; if the idle has a prop, the prop is shown and plays the same clip.
	/// </summary>
	void playNewRandomIdle()
	{
		idleAnimToPlay = Random.Range(0,m_animClipIdle.Length);
		if(idleAnimToPlay == currentIdle)		// avoid same idle from being selected twice.
		{
			idleAnimToPlay = Random.Range(0,m_animClipIdle.Length);
		}
		currentIdle = idleAnimToPlay;
		
		if(idleProp[idleAnimToPlay] != null)
		{
			
			idlePropToggle = true;
			activeProp = idleProp[idleAnimToPlay];
			activeProp.SetActiveRecursively(true);
			activeProp.animation.PlayQueued(m_animClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
			Debug.Log("Idle Active Prop = " + activeProp.name);
		}
	
		animTextDisplay.text = "idle: " + m_animClipIdle[idleAnimToPlay].name;
		if(m_CharacterPropTarget != null){
			m_CharacterPropTarget.animation.CrossFade(m_animPropClipIdle[idleAnimToPlay].name,0.1f);
		}
		m_CharacterTarget.animation.CrossFade(m_animClipIdle[idleAnimToPlay].name,0.5f);
	}
	
	/// <summary>
	/// Plays the new random idle now.
	/// used on startup (and anywhere else we need an instant random idle)
	/// </summary>
	
	void playNewRandomIdleNow()
	{
		// This uses the same single re-roll as playNewRandomIdle, but starts the clips at once and
		// skips the idle prop.
		idleAnimToPlay = Random.Range(0,m_animClipIdle.Length);
		if(idleAnimToPlay == currentIdle)		// avoid same idle from being selected twice.
		{
			idleAnimToPlay = Random.Range(0,m_animClipIdle.Length);
		}
		currentIdle = idleAnimToPlay;

		animTextDisplay.text = "idle: " + m_animClipIdle[idleAnimToPlay].name;
		if(m_CharacterPropTarget != null){
			m_CharacterPropTarget.animation.PlayQueued(m_animPropClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
		}
		m_CharacterTarget.animation.PlayQueued(m_animClipIdle[idleAnimToPlay].name,QueueMode.PlayNow);
		Debug.Log("Playing Idle NOW");
	}
	
	
	/// <summary>
	/// The given index is used as is, not rolled again; assigning the clip replaces the mic clip
	/// until PLAYING restarts the mic.
	/// </summary>
	void PlayRandomAudio(AudioClip[] audios, int iAudio)
	{
		if(audios.Length > 0)
		{
				// Character Vocalisation
				audio.clip = audios[iAudio];
				audio.pitch = 1;
				audio.PlayOneShot(audios[iAudio]);
		}
		
		
	}
	
	/// <summary>
	/// Hides the active prop only if one is shown, then clears the flag either way.
	/// </summary>
	void activePropOff()
	{
		if(idlePropToggle)
		{
			activeProp.SetActiveRecursively(false);
		}
		idlePropToggle = false;
	}

}
