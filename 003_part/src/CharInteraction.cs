/*
 * Drives an animated character that idles through random clips and reacts when the held left mouse
 * button's ray hits its body or head collider. Update runs two clocks. The idle clock crossfades
 * to a new random idle, and the bounce clock limits how often a click counts. A body or head hit
 * picks one random index that selects both an audio clip and an interaction clip. It then queues a
 * random idle to follow and restarts the idle clock.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class CharInteraction : MonoBehaviour
{
    public GameObject characterTarget;
    public GameObject characterBodyTarget;
    public GameObject characterHeadTarget;
    public float bounceTimeout = 0.5f;
    public AnimationClip[] idleAnims;
    public float idleTimeoutMin = 3f;
    public float idleTimeoutMax = 5f;
    public float idleCrossFade = 1f;

    public AnimationClip[] interactionBodyAnims;
    public AudioClip[] interactionBodyAudio;
    public float interactionPitchRandom = 0.1f;

    public float interactionCrossFade = 0.1f;

    public AnimationClip[] interactionHeadAnims;
    public AudioClip[] interactionHeadAudio;

    public AnimationClip[] sleepAnims;
    public AudioClip sleepAudio;

    public string SHAKE = "--------------- SHAKE PARAMS --------------";
    public float accelerometerUpdateInterval = 1.0f/60.0f;
    public float lowPassKernelWidthInSeconds = 1.0f;
    public float shakeDetectionThreshold = 2.0f;
    public float sleepShakeDetectionThreshold = 1.25f;
    public GameObject shakeObjectTarget;
    public AudioClip shakeAudio;

    private float lowPassFilterFactor;
    private Vector3 lowPassValue = Vector3.zero;
    private Vector3 acceleration;
    private Vector3 deltaAcceleration;

    private float m_BounceTimer;

    private int animHeadToPlay;
    private int audioHeadToPlay;

    private int idleAnimToPlay;

    private float idleTimer;

    public CharInteraction()
    {
        // Computed at construction from the field initializers, so with the defaults it is
        // (1/60)/1, about 0.0167.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
    }

    public virtual void Start()
    {
        m_BounceTimer = 0;

        // idleAnimToPlay is still 0 here, so the first idle is always idleAnims[0], faded in over
        // a fixed 0.5 s; idleAnims must not be empty.
        characterTarget.animation.CrossFade(idleAnims[idleAnimToPlay].name, 0.5f);

        // Squared once at startup, so from here on the field holds the squared limit, e.g. 2.0
        // becomes 4.0.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;
    }

    public virtual void Update(){
        // A fresh limit is drawn every frame between idleTimeoutMin and idleTimeoutMax, and the
        // float Range includes both ends. With 3 and 5 the swap can fire on any frame after 3 s,
        // and it fires at the latest once the timer passes 5 s.
        if(idleTimer > UnityEngine.Random.Range(idleTimeoutMin, idleTimeoutMax)){
            playNewRandomIdle();
            idleTimer = 0;
        }

        idleTimer += Time.deltaTime;

        // GetMouseButton is true on every frame the button is held, so a held press retriggers
        // once per bounceTimeout while the ray keeps hitting.
        if(Input.GetMouseButton(0)){
            var ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
            var hit = new RaycastHit();
            
            if(UnityEngine.Physics.Raycast(ray, out hit))
            {
                // The bounce timer keeps growing between clicks, so the first click after a pause
                // counts at once; holding the button with the 0.5 s default allows about two hits
                // per second.
                if(m_BounceTimer >= bounceTimeout)
                {
                    m_BounceTimer = 0;

                    Transform hitTransform = hit.transform;
                    if(hitTransform == characterBodyTarget.transform)
                    {
                        print("Hit happy target");

                        // With interactionPitchRandom 0.1 the pitch lands between 0.9 and 1.1; the
                        // head branch leaves pitch as the last body hit set it.
                        audio.pitch = UnityEngine.Random.Range(1-interactionPitchRandom, 1+interactionPitchRandom);
                        audio.loop = false;

                        int animToPlay;
                        int audioToPlay;

                        animToPlay = UnityEngine.Random.Range(0, interactionBodyAnims.Length);
                        // Audio and animation share the index, so interactionBodyAudio needs at
                        // least as many entries as interactionBodyAnims, paired by position.
                        audioToPlay = animToPlay;

                        audio.clip = interactionBodyAudio[audioToPlay];
                        audio.Play();

                        characterTarget.animation.CrossFade(interactionBodyAnims[animToPlay].name, interactionCrossFade);
                        // Queued with CompleteOthers, the idle starts only after the interaction
                        // clip finishes, rather than cutting it off.
                        playRandomIdle();

                        print("anim="+interactionBodyAnims[animToPlay].name);

                        idleTimer = 0;
                    } else if(hitTransform == characterHeadTarget.transform){

                        print("Hit HEAD target");

                        animHeadToPlay = UnityEngine.Random.Range(0, interactionHeadAnims.Length);
                        // Same pairing rule as the body branch: interactionHeadAudio must cover
                        // every index of interactionHeadAnims.
                        audioHeadToPlay= animHeadToPlay;

                        audio.clip = interactionHeadAudio[audioHeadToPlay];
                        audio.Play();

                        characterTarget.animation.CrossFade(interactionHeadAnims[animHeadToPlay].name, 0.5f);
                        playRandomIdle();

                        print("anim="+interactionHeadAnims[animHeadToPlay].name);

                        idleTimer = 0;
                    }

                }
            }
        }

        // Added after the click check, so a hit accepted this frame restarts counting from zero on
        // the next frame.
        m_BounceTimer += Time.deltaTime;
    }

    public virtual void playNewRandomIdle(){
        idleAnimToPlay = UnityEngine.Random.Range(0, idleAnims.Length);
        characterTarget.animation.CrossFade(idleAnims[idleAnimToPlay].name, idleCrossFade);
    }

    public virtual void playRandomIdle(){
        idleAnimToPlay = UnityEngine.Random.Range(0, idleAnims.Length);
        characterTarget.animation.PlayQueued(idleAnims[idleAnimToPlay].name, QueueMode.CompleteOthers);
    }

    /// <summary>
    /// Restarts the idle countdown, so the next timed idle swap is measured from this call.
    /// </summary>
    public virtual void resetIdleTimer(){
        idleTimer = 0;
    }
}
