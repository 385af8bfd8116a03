/*
 * Puts back a skeleton's saved look when a scene starts: each of sixteen parts gets the material
 * whose index is stored under its PlayerPrefs key. The label shows the stored name, or "Stan" when
 * none is stored. It reads the same key names that CustomSkeleton writes and changes nothing
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;
public class CustomSkeletonStart : MonoBehaviour {
	/// <summary>
	/// Stored values are only indices, so this array must list materials in the same order as
	/// CustomSkeleton's for the look to match.
	/// </summary>
	public Material[] skeletonMaterials;
	
	public GameObject PELVIS;
	public GameObject TORSO;
	public GameObject JAW;
	public GameObject SKULL;
	/// <summary>
	/// The eye objects are not set in Start and keep whatever material the scene gives them.
	/// </summary>
	public GameObject LT_EYE;
	public GameObject LT_FOOT;
	public GameObject LT_SHIN;
	public GameObject LT_FEMUR;
	public GameObject LT_HAND;
	public GameObject LT_FOREARM;
	public GameObject LT_HUMEROUS;
	public GameObject RT_EYE;
	public GameObject RT_FOOT;
	public GameObject RT_SHIN;
	public GameObject RT_FEMUR;
	public GameObject RT_HAND;
	public GameObject RT_FOREARM;
	public GameObject RT_HUMEROUS;
	
	private string[] skeletonObjectSaved;
	private string skeletonNameSaved;
	private string activeObjectName;
	private GameObject activeObject;
	private string activeObjectSaved;
	private string skeletonObjectMaterialSaved;
	private int skeletonObjectSKULLMaterialSaved;
	private int skeletonObjectJAWMaterialSaved;
	private Material activeObjectMaterial;
	private int activeObjectMaterialID;
	
	private bool allActiveBool;
	private bool headActiveBool;
	private bool bodyActiveBool;
	private bool armsActiveBool;
	private bool legsActiveBool;
	public GUIText activeObjectDisplay;
	public GUIText materialTextDisplay;
	
	public UILabel skeletonNameLabel;
	Dictionary<string, string> m_EventDict = new Dictionary<string, string>();
	
	
	// Use this for initialization
	void Start () {
		// One int field holds the value for most parts and a second holds JAW's; each value is
		// used at once, so sharing the field has no effect. A missing key reads as 0, and an index
		// past the array's end throws and skips the name code below.
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton SKULL");
		SKULL.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton PELVIS");
		PELVIS.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton TORSO");
		TORSO.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectJAWMaterialSaved = PlayerPrefs.GetInt("Skeleton JAW");
		JAW.renderer.material = skeletonMaterials[skeletonObjectJAWMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton LT_FOOT");
		LT_FOOT.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton LT_SHIN");
		LT_SHIN.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton LT_FEMUR");
		LT_FEMUR.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton LT_HAND");
		LT_HAND.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton LT_FOREARM");
		LT_FOREARM.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton LT_HUMEROUS");
		LT_HUMEROUS.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton RT_FOOT");
		RT_FOOT.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton RT_SHIN");
		RT_SHIN.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton RT_FEMUR");
		RT_FEMUR.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton RT_HAND");
		RT_HAND.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton RT_FOREARM");
		RT_FOREARM.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		skeletonObjectSKULLMaterialSaved = PlayerPrefs.GetInt("Skeleton RT_HUMEROUS");
		RT_HUMEROUS.renderer.material = skeletonMaterials[skeletonObjectSKULLMaterialSaved];
		
		// An empty result, which is also what a missing key gives, falls back to "Stan"; the label
		// is set on every path.
		if(PlayerPrefs.GetString("Skeleton Name") != null) {
			skeletonNameSaved = PlayerPrefs.GetString("Skeleton Name");
			if(skeletonNameSaved != string.Empty) {
				skeletonNameLabel.text = skeletonNameSaved;
			}else {
				skeletonNameSaved = "Stan";
				skeletonNameLabel.text = skeletonNameSaved;
			}
		}else {
			skeletonNameSaved = "Stan";
			skeletonNameLabel.text = skeletonNameSaved;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
