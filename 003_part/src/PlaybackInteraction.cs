/*
 * Lets a character listen to a short microphone recording, then play it back with a talking
 * animation, with timed random idles in between. talkRecord toggles recording. Update ends a
 * recording after recordDuration seconds and hands over to talkPlayback, which toggles playback of
 * the recorded clip. Update also closes playback after the same duration and advances the idle
 * clock only while neither state is active. The playback and record display objects are switched
 * on and off to mirror the two states.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PlaybackInteraction : MonoBehaviour
{
    public GameObject characterTarget;
    public GameObject characterPropTarget;
    public GameObject characterBodyTarget;
    public GameObject characterHeadTarget;
    public GameObject audioSourceTarget;
    public GameObject playbackActiveTarget;

    public GameObject recordActiveTarget;

    public float bounceTimeout = 0.5f;
    public AnimationClip[] idleAnims;
    public AudioClip[] idleAudio;
    public float idleTimeoutMin = 3f;
    public float idleTimeoutMax = 5f;
    public float idleCrossFade = 1f;

    public float listeningCrossFade = 1f;
    public float talkingCrossFade = 1f;

    public AnimationClip[] listeningAnims;
    public AnimationClip[] talkingAnims;
    public AudioClip defaultAudio;

    public float recordDuration = 1.0f;

    private float m_BounceTimer;
    private float recordTimer;

    private int animHeadToPlay;
    private int audioHeadToPlay;

    private int idleAnimToPlay;
    private int listeningAnimToPlay;
    private int talkingAnimToPlay;

    private AudioClip recordClip;
    private bool recordBool;

    private bool playbackBool;
    private bool playbackActiveBool;

    private float idleTimer;

    private float playbackTimer;
    private float playbackDuration;

    private float rotateZ;

    /// <summary>
    /// The device that talkRecord's Microphone.Start and the End and IsRecording calls address.
    /// </summary>
    private string MIC_TAG = "Built-in Microphone";

    public virtual void Start()
    {
        m_BounceTimer = 0;
        recordTimer = 0;

        // Until a recording finishes, playback plays defaultAudio.
        recordClip = defaultAudio;

    }

    public virtual void OnEnable()
    {
        // Sends the event name "playbackModeStarted" each time the component is enabled, including
        // its first activation.
        SWavesUnity.Instance.RecordEvent("playbackModeStarted");
    }

    public virtual void Update(){
        if(recordBool)
        {
            // Counting starts from the talkRecord call that set recordBool. With the default 1.0
            // s, a recording ends on the first frame after one second unless talkRecord is called
            // again first.
            if(recordTimer < recordDuration){
                recordTimer += Time.deltaTime;
            } else {
                Microphone.End(MIC_TAG);
                recordTimer = 0;
                recordBool = false;
                talkPlayback();
            }
        }

        // Reassigned every frame, so playback always lasts as long as recording, and an Inspector
        // change to recordDuration applies at once.
        playbackDuration = recordDuration;

        if(playbackActiveBool){
            playbackTimer += Time.deltaTime;
            // The display object is re-activated on every frame while playback runs.
            playbackActiveTarget.SetActiveRecursively(true);
            
            // Timing out only hides the display and clears the flag; the AudioSource and talking
            // clip are not stopped here.
            if(playbackTimer > playbackDuration)
            {
                playbackTimer = 0;
                playbackActiveBool = false;
                playbackActiveTarget.SetActiveRecursively(false);
            }
        }

        if(!recordBool && !playbackActiveBool){
            idleTimer += Time.deltaTime;

        }

        // The limit is the length of the idle clip currently chosen, so each idle runs about one
        // full clip before a new one starts; the clock pauses during recording and playback.
        if(idleTimer > idleAnims[idleAnimToPlay].length){
            playNewRandomIdle();
            idleTimer = 0;
        }
    }

    public virtual void playNewRandomIdle(){
        idleAnimToPlay = UnityEngine.Random.Range(0, idleAnims.Length);
        characterTarget.animation.CrossFade(idleAnims[idleAnimToPlay].name, idleCrossFade);

        if(characterPropTarget != null) characterPropTarget.animation.CrossFade(idleAnims[idleAnimToPlay].name, idleCrossFade);

        // idleAudio is indexed by the idle clip index, so it needs an entry for each idle
        // animation.
        audio.clip = idleAudio[idleAnimToPlay];
        audio.Play();
    }

    public virtual void playRandomIdle(){
        idleAnimToPlay = UnityEngine.Random.Range(0, idleAnims.Length);
        characterTarget.animation.PlayQueued(idleAnims[idleAnimToPlay].name, QueueMode.CompleteOthers);

        if(characterPropTarget != null) characterPropTarget.animation.PlayQueued(idleAnims[idleAnimToPlay].name, QueueMode.CompleteOthers);
    }

    public virtual void talkRecord(){
        // Starting or stopping a recording first cancels any playback display.
        playbackActiveTarget.SetActiveRecursively(false);
        playbackActiveBool = false;

        recordActiveTarget.SetActiveRecursively(true);

        // Because this is a toggle, a second call while recording stops it early instead of
        // restarting.
        if(!recordBool){
            recordBool = true;
        } else {
            recordBool = false;
        }

        if(recordBool){
            // The clip holds 10 × 24000 = 240000 samples; with looping on, recording past 10 s
            // would wrap to the start.
            recordClip = Microphone.Start(MIC_TAG, true, 10, 24000); //This example records to an AudioClip with a duration of 10 seconds.

            listeningAnimToPlay = UnityEngine.Random.Range(0, listeningAnims.Length);
            characterTarget.animation.CrossFade(listeningAnims[listeningAnimToPlay].name, listeningCrossFade);

            if(characterPropTarget != null) characterPropTarget.animation.CrossFade(listeningAnims[listeningAnimToPlay].name, listeningCrossFade);

        } else {
            // IsRecording is checked before End. Because playbackActiveBool was cleared at the
            // top, the talkPlayback call below always takes its start branch.
            if(Microphone.IsRecording(MIC_TAG)) Microphone.End(MIC_TAG);
            recordTimer = 0;
            recordBool = false;
            talkPlayback();
        }
    }

    public virtual void talkPlayback(){
        // Toggles playback: when inactive it starts it, and when active it stops the audio and
        // queues a random idle.
        if(!playbackActiveBool){
            playbackActiveTarget.SetActiveRecursively(true);
            recordActiveTarget.SetActiveRecursively(false);

            // Plays through audioSourceTarget's AudioSource, not this object's, which carries the
            // idle audio.
            audioSourceTarget.audio.clip = recordClip;
            audioSourceTarget.audio.Play();

            talkingAnimToPlay = UnityEngine.Random.Range(0, talkingAnims.Length);
            characterTarget.animation.CrossFade(talkingAnims[talkingAnimToPlay].name, talkingCrossFade);
            
            if(characterPropTarget != null) characterPropTarget.animation.CrossFade(talkingAnims[talkingAnimToPlay].name, talkingCrossFade);

            playbackActiveBool = true;
        } else {
            playbackActiveTarget.SetActiveRecursively(false);
            playbackActiveBool = false;

            audioSourceTarget.audio.Stop();
            playRandomIdle();
        }
    }
}
