/*
 * Holds Inspector references, per-mode scale and position arrays, and static mode flags for a
 * photo booth with capture and mail modes. Its Start and Update do nothing, so all behaviour rests
 * on other components reading or writing these members. The static flags are shared by every
 * instance and are not saved with the component.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PhotoBooth : MonoBehaviour
{
    // # CAPTURE MODE INTERACTION #
    public string CAPTURE = "--------------- CAPTURE MODE --------------";

    public GameObject CAPTUREtarget;

    public GameObject ADMOBtarget;
    public GameObject CAPTUREUItarget;
    public GameObject PICTUREFRAMEtarget;

    public GameObject CAMERASWAPtarget;

    public GameObject PHOTOBEARDtarget;
    public GameObject PHOTOHATtarget;
    public GameObject BIGSMALLCHARtarget;
    public GameObject BIGSMALLARtarget;

    public Vector3[] ARscale;
    public Vector3[] CHARscale;
    public Vector3[] PHOTOOVERLAYscale;

    public Vector3[] ARposition;
    public Vector3[] CHARposition;
    public Vector3[] PHOTOOVERLAYposition;

    public GameObject SANTABEARDtarget;
    public GameObject SANTAHATtarget;

    public GameObject SANTAPHOTOOVERLAYStarget;

    public GameObject modeTarget_CAPTURE_BG;

    public AnimationClip[] captureAnims;

    private int poseToPlay;

    /// <summary>
    /// Static, so a value set through one instance or scene is seen by all others until changed.
    /// </summary>
    [NonSerialized]
    public static bool captureBOOL;
    [NonSerialized]
    public static bool cameraswapBOOL;
    [NonSerialized]
    public static bool santabeardBOOL;
    [NonSerialized]
    public static bool santahatBOOL;
    [NonSerialized]
    public static bool bigsmallBOOL;

    private int charScaleID;
    private int arScaleID;


    // end

    //////////////////////////

    // # CAPTURE MODE ASSETS #
    public GameObject ARtarget;
    public GameObject BACKGROUNDtarget;
    public GameObject GREETINGtarget;

    [NonSerialized]
    public static bool characterBOOL = true;

    [NonSerialized]
    public static Texture ARtexture;

    // end

    //////////////////////////

    // # MAIL MODE INTERACTION #
    public string MAILMODE = "--------------- MAIL MODE --------------";

    public GameObject MAILtarget;

    public Material PFmaterialON;
    public Material PFmaterialOFF;

    [NonSerialized]
    public static bool mailBOOL;

    // end

    //////////////////////////

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        
    }
}
