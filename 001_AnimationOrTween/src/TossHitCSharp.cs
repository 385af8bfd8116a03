/*
 * Runs a timed toss game against a character. A collision from an object with the configured name
 * scores, plays a random hit animation and sound, and spawns an explosion object; after deathTimer
 * seconds the thrown object is destroyed and the character moves to a random spot and idles again.
 * Update drives the round clock and idle and taunt cycling, and at game over hides the game UI,
 * shows the retry screen and keeps the PlayerPrefs high score. startGame and endGame only set
 * flags that Update acts on in the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TossHitCSharp : MonoBehaviour {
	
	public GameObject characterTarget;
	public GameObject characterPropTarget;
	public GameObject characterPropTossTarget;
	public int targetSound = 100;
	
	public AudioClip explodeSound;
	public GameObject explodeObject;
	public string explodedObjectRename;
	public Vector3 explodeObjectTransformOffset;
	
	public string hittingObjectName;
	public float deathTimer = 2.0f;
	public float hitDrag = 2.0f;
	public float hitMass = 2.0f;
	
	public float explodeSpawnForce = 1.0f;
	
	public List<Vector3> charPositions = new List<Vector3>();
	public List<AnimationClip> charHitAnims = new List<AnimationClip>();
	public List<AnimationClip> idleAnims = new List<AnimationClip>();
	public List<AudioClip> hitSound = new List<AudioClip>();
	
	public float idleTimeoutMin = 3.0f;
	public float idleTimeoutMax = 5.0f;
	public float idleTimer = 0.0f;
	public float idleCrossFade = 2.0f;
	
	public List<AudioClip> tauntAudio = new List<AudioClip>();
	public float audioPitchRandom = 1.0f;
	
	public int playerScore = 0;
	public int scoreValue = 10;
	
	public float gameTime = 30.0f;
	public float gameTimer = 0.0f;
	public bool gameOver = false;
	
	public GameObject gameTimeObject;
	public UILabel gameTimeLabel;
	public GameObject gameScoreObject;
	public UILabel gameScoreLabel;
	public GameObject gameCloseObject;
	
	public GameObject retryScreenObject;
	public UILabel GameOverFinalScore;
	public UILabel GameOverHighScore;
		
	public bool beginGame = true;
	
	public float animationTime;
	public float animationTimer;
	
	private GameObject hittingObject;
	
	private bool doExplode = false;
	private bool beenHit = false;
	private float timer = 0.0f;
	
	private int idleToPlay;
	private int hitAnimToPlay;
	private int audioToPlay;
	private int tauntAudioToPlay;
	
	private Dictionary<string, string> m_EventDict = new Dictionary<string, string>();

	#region SINGLETON PATTERN
	
    private static TossHitCSharp m_instance;

    //use this static getter to make sure you dont need to call FindObjectOfType all the time
    //and no need to Find....() at design time
    public static TossHitCSharp Instance {
        get {
            if (m_instance == null)
                m_instance = (TossHitCSharp)FindObjectOfType(
                    typeof(TossHitCSharp));
            return m_instance;
        }
    }

	#endregion
	
	void OnEnable() {
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("tossModeStarted", m_EventDict);	
	}
	
	/// <summary>
	/// Only one hit counts until the death timer resets beenHit, so a second collision during the
	/// reaction scores nothing; a hit after the round is over scores nothing either.
	/// </summary>
	void OnCollisionEnter(Collision theObject) {
		if(beenHit == false && theObject.gameObject.name == hittingObjectName) {
			if(gameOver == false) {
				playerScore += scoreValue;
			}
			hitAnimToPlay = UnityEngine.Random.Range(0, charHitAnims.Count);
			characterTarget.animation.CrossFade (charHitAnims[hitAnimToPlay].name, 0.15f);
			if(characterPropTarget != null) {
				characterPropTarget.animation.CrossFade (charHitAnims[hitAnimToPlay].name, 0.15f);
			}
			if(characterPropTossTarget != null) {
				characterPropTossTarget.animation.CrossFade (charHitAnims[hitAnimToPlay].name, 0.15f);
			}
			
			// The new drag and mass stay on this Rigidbody after beenHit is reset.
			rigidbody.drag = hitDrag;
			rigidbody.mass = hitMass;
			
			audioToPlay = UnityEngine.Random.Range(0, hitSound.Count);
			audio.clip = hitSound[audioToPlay];
			audio.Play();
			
			beenHit = true;
			
			// Kept so the reset step in Update can destroy the thrown object.
			hittingObject = theObject.gameObject;	
			
			// The spawn point is this object's position plus the offset, e.g. (1,0,2) plus (0,1,0)
			// gives (1,1,2); rotation matches this object.
			Vector3 setObjectPos = Vector3.zero;
			setObjectPos.x = transform.position.x + explodeObjectTransformOffset.x;
			setObjectPos.y = transform.position.y + explodeObjectTransformOffset.y;
			setObjectPos.z = transform.position.z + explodeObjectTransformOffset.z;
			
			GameObject explodeGO = Instantiate(explodeObject, setObjectPos, transform.rotation) as GameObject;
			explodeGO.name = explodedObjectRename;
		} 
	}
	
	void Update() {
		
		// While gameOver holds, this branch runs every frame and returns before any timer
		// advances, so no countdown, idle or reset happens; a missing High Score key reads as 0,
		// so any positive score is saved.
		if(gameOver) {
			TurnOffGameUI();
			TurnOnRetryScreen();
	
			if(PlayerPrefs.GetInt("High Score") < playerScore) {
				PlayerPrefs.SetInt("High Score", playerScore); //set score int
			}
			
			GameOverFinalScore.text = "Final Score: " + playerScore.ToString();
			GameOverHighScore.text = "High Score: " + PlayerPrefs.GetInt("High Score");
			
			return;
		} else if(beenHit) {
			timer += Time.deltaTime;
		}
		
		
		// beginGame is true by default, so the first Update starts a round: clock refilled, score
		// zeroed, game UI shown and a first idle played.
		if(beginGame) {
			gameTimer = gameTime;
			playerScore = 0;
			TurnOnGameUI();
			playNewRandomIdle();
			beginGame = false;
		}
		
		if(gameTimer > 0.0f) {
			gameTimer -= Time.deltaTime;
			// Shows whole seconds rounded down, e.g. 12.7 shows 12.
			gameTimeLabel.text = Mathf.FloorToInt(gameTimer).ToString();
			gameScoreLabel.text = "Score: " + playerScore.ToString();
		}
		
		// A new threshold between idleTimeoutMin and idleTimeoutMax is drawn every frame, and an
		// idle starts only once animationTimer has been clamped to exactly 0.
		if(idleTimer > UnityEngine.Random.Range(idleTimeoutMin, idleTimeoutMax) && animationTimer == 0.0f) {
			playNewRandomIdle();
			idleTimer = 0;
		}
		
		if(!beenHit) {
			idleTimer += Time.deltaTime;
		}
		
		// After deathTimer seconds the thrown object is removed and a random charPositions entry
		// sets the new spot: z from the entry, and x drawn between its negative and positive x,
		// e.g. (3,0,10) gives x from -3 to 3 and z 10; y is always 0.
		if (timer > deathTimer) { 			
			Destroy(hittingObject);
			
			beenHit = false;
			timer = 0;
			idleTimer = 0.0f;
			
			int newPosID = UnityEngine.Random.Range(0, charPositions.Count);
			float setZPos = charPositions[newPosID].z;
			float setXPos = UnityEngine.Random.Range(-charPositions[newPosID].x, charPositions[newPosID].x); 
			
			characterTarget.transform.position = new Vector3(setXPos, 0.0f, setZPos);
			if(characterPropTarget != null) {
				characterPropTarget.transform.position = new Vector3(setXPos, 0.0f, setZPos);
			}
			if(characterPropTossTarget != null) {
				characterPropTossTarget.transform.position = new Vector3(setXPos, 0.0f, setZPos);
			}
			playNewRandomIdle();
		}
		
		// The game-over branch at the top takes over from the next frame.
		if(gameTimer <= 0.0f && gameOver == false) {
			gameOver = true;
			gameTimer = 0.0f;
		}
		
		// Clamps overshoot to exactly 0, which the idle check needs because it tests for equality;
		// a timer of 0.01 with a frame of 0.02 goes to -0.01, is clamped a frame later, and allows
		// an idle the frame after.
		if(animationTimer <= 0.0f){
			animationTimer = 0.0f;
		}
		
		if(animationTimer > 0.0f) {
			animationTimer -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// The same random index picks both the idle clip and its taunt, so tauntAudio needs at least
	/// as many clips as idleAnims; animationTimer gets the clip length so no other idle starts
	/// before it has played.
	/// </summary>
	public void playNewRandomIdle () {
		idleToPlay = UnityEngine.Random.Range(0, idleAnims.Count);
		audio.clip = tauntAudio[idleToPlay];
		audio.Play();
		characterTarget.animation.CrossFade (idleAnims[idleToPlay].name, idleCrossFade);
		if(characterPropTarget != null) {
			characterPropTarget.animation.CrossFade (idleAnims[idleToPlay].name, idleCrossFade);
		}
		if(characterPropTossTarget != null) {
			characterPropTossTarget.animation.CrossFade (idleAnims[idleToPlay].name, idleCrossFade);
		}
		
		animationTimer = characterTarget.animation[idleAnims[idleToPlay].name].length;
	}
	
	public void TurnOnGameUI() {
		gameTimeObject.SetActiveRecursively(true);
		gameScoreObject.SetActiveRecursively(true);
		gameCloseObject.SetActiveRecursively(true);
	}
	
	public void TurnOffGameUI() {
		gameTimeObject.SetActiveRecursively(false);
		gameScoreObject.SetActiveRecursively(false);
		gameCloseObject.SetActiveRecursively(false);
	}
	
	//begin game receivers
	public void setBeginGame(bool startGame) {
		beginGame = startGame;
	}
	
	/// <summary>
	/// Also clears both timers so an idle can start at once, and crossfades the character to a clip
	/// named Idle02, which its Animation must have.
	/// </summary>
	public void setEndGame(bool endGame) {
		gameOver = endGame;
		animationTimer = 0.0f;
		idleTimer = 0.0f;
		characterTarget.animation.CrossFade("Idle02");
	}
		
	public void TurnOffRetryScreen() {
		retryScreenObject.SetActiveRecursively(false);
	}
	
	public void TurnOnRetryScreen() {
		retryScreenObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Sets the flags on the singleton Instance rather than on this object; its next Update then
	/// starts the new round.
	/// </summary>
	public void startGame() {
		Instance.setBeginGame(true);
		Instance.setEndGame(false);
		TurnOffRetryScreen();
	}
	
	public void endGame() {
		Instance.setBeginGame(false);
		Instance.setEndGame(true);
	}
}
