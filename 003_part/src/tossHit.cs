/*
 * Makes this object a target that reacts once to a collision with an object of a given name. It
 * plays a hit clip and sound, raises its rigidbody drag and mass, and spawns an explode object at
 * an offset. After deathTimer seconds it destroys the object that hit it, moves the character to a
 * random spot and plays a taunt. While not hit, it also plays a random idle with taunt audio every
 * few seconds.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[RequireComponent(typeof(AudioSource))]
[Serializable]
public class tossHit : MonoBehaviour
{
    private bool beenHit;
    private float timer;

    public AudioClip[] hitSound;
    public AudioClip explodeSound;

    public int targetScore = 100;
    public float deathTimer = 2f; //Time till targets are destroyed

    public float hitDrag = 2.0f;
    public float hitMass = 2.0f;

    public GameObject explodeObject;

    public float explodeSpawnForce = 1;

    private bool doExplode;

    public string explodedObjectRename;

    public Vector3 transformOffset;

    public string hittingObjectName;
    public int scoreValue = 10;

    private GameObject hittingObject;

    // AI stuffs
    public GameObject characterTarget;
    public Vector3[] charPositions;

    public AnimationClip[] charHitAnims;

    public AnimationClip[] idleAnims;
    public float idleTimer;
    public int idleTimeoutMin = 3;
    public int idleTimeoutMax = 5;
    private int idleTimeout; // the limit drawn for the idle playing, 0 until drawn
    public float idleCrossFade = 1.0f;

    public AudioClip[] tauntAudio;
    public float audioPitchRandom = 1.0f;

    private int idleToPlay;
    private int hitAnimToPlay;
    private int audioToPlay;
    private int tauntAudioToPlay;


    public virtual void OnCollisionEnter(Collision theObject){
        // Names are compared exactly, so an Instantiate copy carrying Unity's "(Clone)" suffix
        // matches only if hittingObjectName includes it. beenHit blocks further hits until the
        // reset in Update.
        if((beenHit == false) && (theObject.gameObject.name == hittingObjectName)){
            hitAnimToPlay = UnityEngine.Random.Range(0, charHitAnims.Length);
            characterTarget.animation.CrossFade(charHitAnims[hitAnimToPlay].name, 0.15f);

            // Needs a Rigidbody on this object, which RequireComponent here does not add.
            rigidbody.drag = hitDrag;
            rigidbody.mass = hitMass;

            audioToPlay = UnityEngine.Random.Range(0, hitSound.Length);
            audio.clip = hitSound[audioToPlay];
            audio.Play();

            beenHit = true;

            hittingObject = theObject.gameObject;

            // transformOffset is added per axis in world space, so the target's rotation does not
            // turn it.
            Vector3 thePos = new Vector3();
            thePos.x = transform.position.x + transformOffset.x;
            thePos.y = transform.position.y + transformOffset.y;
            thePos.z = transform.position.z + transformOffset.z;

            GameObject go = (GameObject) Instantiate(explodeObject, thePos, transform.rotation);
            go.name = explodedObjectRename;
        }
    }

    public virtual void Update(){
        if(beenHit){
            // Counts only while hit, toward deathTimer.
            timer += Time.deltaTime;
        }

        // The limit is drawn once per idle; the int overload excludes the maximum, so with 3 and 5
        // it is 3 or 4 seconds.
        if(idleTimeout == 0){
            idleTimeout = UnityEngine.Random.Range(idleTimeoutMin, idleTimeoutMax);
        }
        if(idleTimer > idleTimeout){
            playNewRandomIdle();
            idleTimer = 0;
            idleTimeout = 0;
        }

        if(!beenHit){
            idleTimer += Time.deltaTime;
        }

        if(timer > deathTimer){
            // Destroys the stored striking object, not this target.
            Destroy(hittingObject);
            
            beenHit = false;
            timer = 0;
            idleTimer = 0;

            int charPosRand = UnityEngine.Random.Range(0, charPositions.Length);
            float charPosZ = charPositions[charPosRand].z;

            // x is drawn between minus and plus the stored x, z is taken as stored, and y is kept.
            // For example, (2, 0, 5) gives x anywhere in [-2, 2] and z = 5.
            float charPosX = UnityEngine.Random.Range(-charPositions[charPosRand].x, charPositions[charPosRand].x);
            Vector3 charPos = characterTarget.transform.position;
            charPos.x = charPosX;
            charPos.z = charPosZ;
            characterTarget.transform.position = charPos;

            idleToPlay = UnityEngine.Random.Range(0, idleAnims.Length);

            // tauntAudio shares the idle index, so it needs an entry for each idle animation.
            audio.clip = tauntAudio[idleToPlay];
            audio.Play();

            characterTarget.animation.CrossFade(idleAnims[idleToPlay].name, 0.6f);
        }
    }

    public virtual void playNewRandomIdle(){
        idleToPlay = UnityEngine.Random.Range(0, idleAnims.Length);

        audio.clip = tauntAudio[idleToPlay];
        audio.Play();

        characterTarget.animation.CrossFade(idleAnims[idleToPlay].name, idleCrossFade);
    }
}
