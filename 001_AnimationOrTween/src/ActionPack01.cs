using UnityEngine;
using System.Collections.Generic;

public class ActionPack01 : MonoBehaviour 
{
	Dictionary<string, string> m_EventDict = new Dictionary<string, string>();
	
	public GameObject character;
	public GameObject characterPropTarget;
	public GameObject mainCameraTarget;
	public GameObject musicTarget;
	
	public AnimationClip[] animAction01Clips;
	public AnimationClip[] animAction02Clips;
	public AnimationClip[] animAction03Clips;
	public AnimationClip[] animAction04Clips;
	public AnimationClip[] animAction05Clips;
	
	public AudioClip[] audioAction01Clips;
	public AudioClip[] audioAction02Clips;
	public AudioClip[] audioAction03Clips;
	public AudioClip[] audioAction04Clips;
	public AudioClip[] audioAction05Clips;
	
	public AnimationClip[] idleAnimationClips;
	public AnimationClip[] idleAnimationPropClips;
	
	public AudioClip[] audioIdleClips;
	
	public Transform defaultCameraTARGET;
	public Transform action01CameraTARGET;
	public Transform action02CameraTARGET;
	public Transform action03CameraTARGET;
	public Transform action04CameraTARGET;
	public Transform action05CameraTARGET;
	
	public float defaultCameraDistance = 45;
	public float action01CameraDistance = 45;
	public float action02CameraDistance = 45;
	public float action03CameraDistance = 45;
	public float action04CameraDistance = 45;
	public float action05CameraDistance = 45;	
	

	public GameObject action01Particles;
	bool action01ParticlesToggle = false;
	float action01ParticlesStartTime = 0.5f;
	float action01ParticlesWaitTime = 1.5f;
	float action01ParticlesTimer = 0; //used to check ellapsed time, do not edit

	public GameObject action02Particles;
	bool action02ParticlesToggle = false;
	float action02ParticlesStartTime = 0.5f;
	float action02ParticlesWaitTime = 1.5f;
	float action02ParticlesTimer = 0; //used to check ellapsed time, do not edit
	
	public GameObject action03Particles;
	bool action03ParticlesToggle = false;
	float action03ParticlesStartTime = 0.1f;
	float action03ParticlesWaitTime = 1.0f;
	float action03ParticlesTimer = 0; //used to check ellapsed time, do not edit

	public GameObject action01Prop;
	bool action01PropToggle = false;
	public AnimationClip[] animPropAction01Clips;
	public float action01PropStartTime = 0.1f;
	public float action01PropWaitTime = 1.0f;
	float action01PropTimer = 0; //used to check ellapsed time, do not edit
	
	public GameObject action02Prop;
	bool action02PropToggle = false;
	public AnimationClip[] animPropAction02Clips;
	public float action02PropStartTime = 0.1f;
	public float action02PropWaitTime = 1.0f;
	float action02PropTimer = 0; //used to check ellapsed time, do not edit
	
	public GameObject action03Prop;
	bool action03PropToggle = false;
	public AnimationClip[] animPropAction03Clips;
	public float action03PropStartTime = 0.1f;
	public float action03PropWaitTime = 1.0f;
	float action03PropTimer = 0; //used to check ellapsed time, do not edit

	public GameObject action04Prop;
	bool action04PropToggle = false;
	public AnimationClip[] animPropAction04Clips;
	public float action04PropStartTime = 0.1f;
	public float action04PropWaitTime = 1.0f;
	float action04PropTimer = 0; //used to check ellapsed time, do not edit
	
	public GameObject action05Prop;
	bool action05PropToggle = false;
	public AnimationClip[] animPropAction05Clips;
	public float action05PropStartTime = 0.1f;
	public float action05PropWaitTime = 1.0f;
	float action05PropTimer = 0; //used to check ellapsed time, do not edit

	bool b_activeProp = false;
	GameObject activeProp;

	
	int index;
	int actionAnimToPlay;
	int actionAudioToPlay;
	
	public float m_PitchMin = 0.8f;
	public float m_PitchMax = 1.3f;
	float m_Pitch;
	
	
	int idleAnimToPlay;
	
	bool b_musicBool = true;
	
	float idleTimer = 0;
	
	public float crossFade = 0.5f; 
	public float idleCrossFade = 0.75f; 
	
	bool b_activeActionAnim= false;
	float activeActionAnimTime = 0;
	float activeActionAnimTimer = 0;
	
	public GUIText textDisplay;
	public GUIText audioTextDisplay;
	int i = 0;
	
	// Use this for initialization
	void Start () 
	{
		//Reset Timers
		action01ParticlesTimer = 0;
		action02ParticlesTimer = 0;
		action03ParticlesTimer = 0;
		
		action01PropTimer = 0;
		action02PropTimer = 0;
		action03PropTimer = 0;
		action04PropTimer = 0;
		action05PropTimer = 0;		
		
		//play animation
		character.animation.Play (idleAnimationClips[0].name);
		if (characterPropTarget != null)
		{
			characterPropTarget.animation.Play (idleAnimationClips[0].name);
		}
		
		//set audio clip
		audio.clip = audioAction01Clips[0];
	
	}
	
	void OnEnable()
	{
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES"; 
		SWavesUnity.Instance.RecordEventWithProperties("actionModeStarted", m_EventDict);
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Reset Animation idle
		if (idleTimer > idleAnimationClips[idleAnimToPlay].length && b_activeProp == false && b_activeActionAnim == false)
		{
			playNewRandomIdle();
			idleTimer = 0;
		}
		else if (b_activeProp == true)
		{
			idleTimer = 0;
		}
		else
		{
			idleTimer += Time.deltaTime;			
		}
		
		//Reset CameraFolllow		
		if (activeActionAnimTime < activeActionAnimTimer && b_activeActionAnim == true)
		{
			activeActionAnimTime += Time.deltaTime;;			
		}
		else
		{
			setDefaultCameraFollow();
			activeActionAnimTime = 0;
			b_activeActionAnim = false;
		}
			
		
		if (action01ParticlesToggle)
		{
			action01ParticlesTimer += Time.deltaTime;
			
			if (action01ParticlesTimer > action01ParticlesStartTime)
			{
				action01Particles.particleEmitter.emit = true;
			}
			
			if (action01ParticlesTimer > action01ParticlesWaitTime)
			{
				action01ParticlesToggle = false;
				action01Particles.particleEmitter.emit = false;
				action01ParticlesTimer = 0;
			}
		}
		
		if (action02ParticlesToggle)
		{
			action02ParticlesTimer += Time.deltaTime;
			
			if (action02ParticlesTimer > action02ParticlesStartTime)
			{
				action02Particles.particleEmitter.emit = true;
			}
			
			if (action02ParticlesTimer > action02ParticlesWaitTime)
			{
				action02ParticlesToggle = false;
				action02Particles.particleEmitter.emit = false;
				action02ParticlesTimer = 0;
			}
		}
		
		if (action03ParticlesToggle && action03Particles != null)
		{
			action03ParticlesTimer += Time.deltaTime;
			
			if (action03ParticlesTimer > action03ParticlesStartTime)
			{
				action03Particles.particleEmitter.emit = true;
			}
			
			if (action03ParticlesTimer > action03ParticlesWaitTime)
			{
				action03ParticlesToggle = false;
				action03Particles.particleEmitter.emit = false;
				action03ParticlesTimer = 0;
			}
		}

		if (action01PropToggle && activeProp == action01Prop)
		{
			action01PropTimer += Time.deltaTime;
			
			if (action01PropTimer > animPropAction01Clips[actionAnimToPlay].length)
			{
				action01PropToggle = false;
				b_activeProp = false;
				activeProp = null;
				action01Prop.SetActiveRecursively(false);
				action01PropTimer = 0;
			}
		}
		
		if (action02PropToggle && activeProp == action02Prop)
		{
			action02PropTimer += Time.deltaTime;
			
			if (action02PropTimer > animPropAction02Clips[actionAnimToPlay].length)
			{
				action02PropToggle = false;
				b_activeProp = false;
				activeProp = null;
				action02Prop.SetActiveRecursively(false);				
				action02PropTimer = 0;
			}
		}
		
		if (action03PropToggle && activeProp == action03Prop)
		{
			action03PropTimer += Time.deltaTime;
			
			if (action03PropTimer > animPropAction03Clips[actionAnimToPlay].length)
			{
				action03PropToggle = false;
				b_activeProp = false;
				activeProp = null;
				action03Prop.SetActiveRecursively(false);				
				action03PropTimer = 0;
			}
		}

		if (action04PropToggle && activeProp == action04Prop)
		{
			action04PropTimer += Time.deltaTime;
			
			if (action04PropTimer > animPropAction04Clips[actionAnimToPlay].length)
			{
				action04PropToggle = false;
				b_activeProp = false;
				activeProp = null;
				action04Prop.SetActiveRecursively(false);				
				action04PropTimer = 0;
			}
		}
		
		if (action05PropToggle && activeProp == action05Prop)
		{
			action05PropTimer += Time.deltaTime;
			
			if (action05PropTimer > animPropAction05Clips[actionAnimToPlay].length)
			{
				action05PropToggle = false;
				b_activeProp = false;
				activeProp = null;
				action05Prop.SetActiveRecursively(false);				
				action05PropTimer = 0;
			}
		}
		
	}
	
	void actionPack01AnimAction01()
	{
		idleTimer = 0;
		
		actionAnimToPlay = Random.Range (0, animAction01Clips.Length);
		actionAudioToPlay = actionAnimToPlay;
		
		//text debugging
		textDisplay.text = ("anim: " + animAction01Clips[actionAnimToPlay].name);
		audioTextDisplay.text = ("audio: " + audioAction01Clips[actionAudioToPlay].name);

		//play audio
		audio.clip = audioAction01Clips[actionAudioToPlay];
		
    	//random pitch
		m_Pitch = UnityEngine.Random.Range(m_PitchMin, m_PitchMax);
        audio.pitch = m_Pitch;
        
		audio.Play();		
		
    	//Set active action anim
		b_activeActionAnim = true;
		activeActionAnimTimer = animAction01Clips[actionAnimToPlay].length;

    	//queue animation
		character.animation.PlayQueued (animAction01Clips[actionAnimToPlay].name,QueueMode.PlayNow);
		if (characterPropTarget != null)
		{
			characterPropTarget.animation.PlayQueued (animAction01Clips[actionAnimToPlay].name,QueueMode.PlayNow);
		}
		
		playRandomIdle();
		
    	//active prop animation
		if (action01Prop != null)
		{
			if (b_activeProp == true && activeProp != null)
			{
				activeProp.SetActiveRecursively(false);		
			}
			
			
			action01PropTimer = 0;
			action01PropToggle = true;
			action01Prop.SetActiveRecursively(true);
			action01Prop.animation.PlayQueued (animPropAction01Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			activeProp = action01Prop;
			b_activeProp = true;

		} else
		{
			if (b_activeProp == true && activeProp != null)
			{
				activeProp.SetActiveRecursively(false);		
			}
			
			b_activeProp = false;
			activeProp = null;
		}
		
   	 	//particle effect timers
		action01ParticlesToggle  = true;
	}
	
	void actionPack01AnimAction02()
	{
		//reset idle
		idleTimer = 0;

		actionAnimToPlay = Random.Range (0, animAction02Clips.Length);
		actionAudioToPlay = actionAnimToPlay;

		
		//text debugging
		textDisplay.text = ("anim: " + animAction02Clips[actionAnimToPlay].name);
		audioTextDisplay.text = ("audio: " + audioAction02Clips[actionAudioToPlay].name);
		
		//play audio
		audio.clip = audioAction02Clips[actionAudioToPlay];
		
        //random pitch
		m_Pitch = UnityEngine.Random.Range(m_PitchMin, m_PitchMax);
        audio.pitch = m_Pitch;
		audio.Play();		
		
    	//Set active action anim
		b_activeActionAnim = true;
		activeActionAnimTimer = animAction02Clips[actionAnimToPlay].length;

		//queue animation
		character.animation.PlayQueued (animAction02Clips[actionAnimToPlay].name,QueueMode.PlayNow);
		if (characterPropTarget != null)
		{
			characterPropTarget.animation.PlayQueued (animAction02Clips[actionAnimToPlay].name,QueueMode.PlayNow);
		}
		
		playRandomIdle();
		
    	//active prop animation
		if (action02Prop != null)
		{
			if (b_activeProp && activeProp != null)
			{
				activeProp.SetActiveRecursively(false);		
			}
			
			action02PropTimer = 0;
			action02PropToggle = true;
			action02Prop.SetActiveRecursively(true);
			action02Prop.animation.PlayQueued (animPropAction02Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			activeProp = action02Prop;
			b_activeProp = true;
			
		} else
		{
			if (b_activeProp && activeProp != null)
			{
				activeProp.SetActiveRecursively(false);		
			}
			
			b_activeProp = false;
			activeProp = null;
		}

    	//particle effect timers			
	
		action02ParticlesToggle  = true;
	}
	
	void actionPack01AnimAction03()
	{
		SmoothFollow camFollow = mainCameraTarget.GetComponent<SmoothFollow>();
		idleTimer = 0;
		camFollow.distance = action03CameraDistance;
		if (action03CameraTARGET != null)
		{
			camFollow.target = action03CameraTARGET;
		}

		actionAnimToPlay = Random.Range (0, animAction03Clips.Length);
		actionAudioToPlay = actionAnimToPlay;
		
		//text debugging
		textDisplay.text = ("anim: " + animAction03Clips[actionAnimToPlay].name);
		audioTextDisplay.text = ("audio: " + audioAction03Clips[actionAudioToPlay].name);
		
		//play audio
		audio.clip = audioAction03Clips[actionAudioToPlay];
		
        //random pitch
		m_Pitch = UnityEngine.Random.Range(m_PitchMin, m_PitchMax);
        audio.pitch = m_Pitch;
		audio.Play();		
  
    	//Set active action anim
		b_activeActionAnim = true;
		activeActionAnimTimer = animAction03Clips[actionAnimToPlay].length;

		//queue animation
		character.animation.PlayQueued (animAction03Clips[actionAnimToPlay].name,QueueMode.PlayNow);
		if (characterPropTarget != null)
		{
			characterPropTarget.animation.PlayQueued (animAction03Clips[actionAnimToPlay].name,QueueMode.PlayNow);
		}
		
		playRandomIdle();
		
    	//active prop animation
		if (action03Prop != null)
		{
			if (b_activeProp && activeProp != null)
			{
				activeProp.SetActiveRecursively(false);		
			}
			
			action03PropTimer = 0;
			action03PropToggle = true;
			action03Prop.SetActiveRecursively(true);
			action03Prop.animation.PlayQueued (animPropAction03Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			activeProp = action03Prop;
			b_activeProp = true;
			
		} else
		{
			if (b_activeProp && activeProp != null)
			{
				activeProp.SetActiveRecursively(false);		
			}
			
			b_activeProp = false;
			activeProp = null;
		}

    	//particle effect timers
		if (action03Particles != null)		
		{
			action03ParticlesToggle = true;
		}
	}

	void actionPack01AnimAction04() //PURCHASE AREA
	{
		if (InAppPurchasingManager.Instance.ProductPurchased(0) == false)
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(0);
			
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES"; 
			SWavesUnity.Instance.RecordEventWithProperties("actionPack01ModePurchasePromptAction04", m_EventDict);
			
		}
		else
		{
			idleTimer = 0;
					
			actionAnimToPlay = Random.Range (0, animAction04Clips.Length);
			actionAudioToPlay = actionAnimToPlay;
				
			//text debugging
			textDisplay.text = ("anim: " + animAction04Clips[actionAnimToPlay].name);
			audioTextDisplay.text = ("audio: " + audioAction04Clips[actionAudioToPlay].name);
			
			//play audio
			audio.clip = audioAction04Clips[actionAudioToPlay];
			
	        //random pitch
			m_Pitch = UnityEngine.Random.Range(m_PitchMin, m_PitchMax);
	        audio.pitch = m_Pitch;
			audio.Play();		
			
	    	//Set active action anim
			b_activeActionAnim = true;
			activeActionAnimTimer = animAction04Clips[actionAnimToPlay].length;
	
			//queue animation
			character.animation.PlayQueued (animAction04Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			if (characterPropTarget != null)
			{
				characterPropTarget.animation.PlayQueued (animAction04Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			}
			
			playRandomIdle();
			
	    	//active prop animation
			if (action04Prop != null)
			{
				if (b_activeProp && activeProp != null)
				{
					activeProp.SetActiveRecursively(false);		
				}
				
				action04PropTimer = 0;
				action04PropToggle = true;
				action04Prop.SetActiveRecursively(true);
				action04Prop.animation.PlayQueued (animPropAction04Clips[actionAnimToPlay].name,QueueMode.PlayNow);
				activeProp = action04Prop;
				b_activeProp = true;
				
			} else
			{
				if (b_activeProp && activeProp != null)
				{
					activeProp.SetActiveRecursively(false);		
				}
				
				b_activeProp = false;
				activeProp = null;
			}
			
		}	
	}
	
	void actionPack01AnimAction05() //PURCHASE AREA
	{
		if (InAppPurchasingManager.Instance.ProductPurchased(0) == false)
		{
			InAppPurchasingManager.Instance.PurchaseIfNecessary(0);
			
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES"; 
			SWavesUnity.Instance.RecordEventWithProperties("actionPack01ModePurchasePromptAction05", m_EventDict);
		}
		 
		else
		{
			idleTimer = 0;
			
			actionAnimToPlay = Random.Range (0, animAction05Clips.Length);
			actionAudioToPlay = actionAnimToPlay;
			
			//text debugging
			textDisplay.text = ("anim: " + animAction05Clips[actionAnimToPlay].name);
			audioTextDisplay.text = ("audio: " + audioAction05Clips[actionAudioToPlay].name);
			
			//play audio
			audio.clip = audioAction05Clips[actionAudioToPlay];
			
	        //random pitch
			m_Pitch = UnityEngine.Random.Range(m_PitchMin, m_PitchMax);
	        audio.pitch = m_Pitch;
			audio.Play();		
			
	    	//Set active action anim
			b_activeActionAnim = true;
			activeActionAnimTimer = animAction05Clips[actionAnimToPlay].length;
	
			//queue animation
			character.animation.PlayQueued (animAction05Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			if (characterPropTarget != null)
			{
				characterPropTarget.animation.PlayQueued (animAction05Clips[actionAnimToPlay].name,QueueMode.PlayNow);
			}
			
	    	//active prop animation
			if (action05Prop != null)
			{
				if (b_activeProp && activeProp != null)
				{
					activeProp.SetActiveRecursively(false);		
				}
				
				action05PropTimer = 0;
				action05PropToggle = true;
				action05Prop.SetActiveRecursively(true);
				action05Prop.animation.PlayQueued (animPropAction05Clips[actionAnimToPlay].name,QueueMode.PlayNow);
				activeProp = action05Prop;
				b_activeProp = true;
				
			} else
			{
				if (b_activeProp && activeProp != null)
				{
					activeProp.SetActiveRecursively(false);		
				}
				
				b_activeProp = false;
				activeProp = null;
			}
			
			playRandomIdle();
		}
				
	}
	
	void playRandomIdle()
	{
		idleAnimToPlay = Random.Range (0, idleAnimationClips.Length);		
		character.animation.PlayQueued (idleAnimationClips[idleAnimToPlay].name, QueueMode.CompleteOthers);
		if (characterPropTarget != null)
		{
			characterPropTarget.animation.PlayQueued (idleAnimationPropClips[idleAnimToPlay].name,QueueMode.CompleteOthers);
		}
	}
	
	void playNewRandomIdle()
	{
		idleAnimToPlay = Random.Range (0, idleAnimationClips.Length);
		
		//play audio
		audio.clip = audioIdleClips[idleAnimToPlay];
		
        audio.pitch = 1.0f;
		audio.Play();	
		
		character.animation.CrossFade(idleAnimationClips[idleAnimToPlay].name,idleCrossFade);
		if (characterPropTarget != null)
		{
			characterPropTarget.animation.CrossFade(idleAnimationPropClips[idleAnimToPlay].name,idleCrossFade);
		}
		
		//play audio
		audio.clip = audioIdleClips[idleAnimToPlay];
		
        audio.pitch = 1.0f;
		audio.Play();	
	}
	
	void activePropOff()
	{
		if (b_activeProp)
		{
			activeProp.SetActiveRecursively(false);
		}
		activeProp = null;
		b_activeProp = false;
	}
	void activePropOn()
	{
		if (b_activeProp)
		{
			activeProp.SetActiveRecursively(true);
		}
	}
	void musicOnOff()
	{
		if (b_musicBool)
		{
			musicTarget.SetActiveRecursively(false);
			b_musicBool = false;
		} else
		{
			musicTarget.SetActiveRecursively(true);
			b_musicBool = true;
		}
	}
	
	void setDefaultCameraFollow()
	{
		SmoothFollow camFollow = mainCameraTarget.GetComponent<SmoothFollow>();
		camFollow.distance = defaultCameraDistance;
		if (defaultCameraTARGET != null)
		{
			camFollow.target = defaultCameraTARGET;
		}
	}
}
