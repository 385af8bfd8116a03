/*
 * Lets the player colour a skeleton built from eighteen part objects, using one shared material
 * array, and keeps each part's choice and the skeleton's name in PlayerPrefs. Start puts back the
 * saved material index on every part except the two eyes, then loads the name. Four group flags
 * (head, body, arms, legs) can be toggled one at a time or all together. Each numbered setMat
 * method stores an index and its material in shared fields, then calls the group writer for every
 * flag that is set. Those writers assign the renderer material and save the index under that
 * part's key, so the next Start shows the same look.
 */
using UnityEngine;
using System.Collections.Generic;
public class CustomSkeleton : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key for the name; CustomSkeletonStart reads the same literal text.
	/// </summary>
	private const string SKELETON_NAME_KEY = "Skeleton Name";

	/// <summary>
	/// Palette looked up by the saved integers, so every saved or chosen index must be below its
	/// Length; setMat11 reads index 11, so it needs at least twelve entries.
	/// </summary>
	public Material[] skeletonMaterials;
	
	/// <summary>
	/// Part objects; each one needs a renderer, because every material write goes through
	/// .renderer.
	/// </summary>
	public GameObject PELVIS;
	public GameObject TORSO;
	public GameObject JAW;
	public GameObject SKULL;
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
	private string activeObjectName;
	private GameObject activeObject;
	private string activeObjectSaved;
	private string skeletonObjectMaterialSaved;
	private int skeletonObjectSKULLMaterialSaved;
	/// <summary>
	/// Shared hand-off to the group writers: set both fields before calling setMatHead, setMatBody,
	/// setMatArms, setMatLegs or setMatAll, which read them instead of taking parameters.
	/// </summary>
	private Material activeObjectMaterial;
	private int activeObjectMaterialID;
	
	/// <summary>
	/// Selection flags, all false until toggled; setMat0 through setMat11 paint only the groups
	/// whose flag is true.
	/// </summary>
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
		// GetInt returns 0 for a key that was never saved, so on first run every part gets
		// skeletonMaterials[0]; a stored index outside the array throws here, and Start stops
		// before the name loads.
		SKULL.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton SKULL")];
		PELVIS.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton PELVIS")];
		TORSO.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton TORSO")];
		JAW.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton JAW")];
		LT_FOOT.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton LT_FOOT")];
		LT_SHIN.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton LT_SHIN")];
		LT_FEMUR.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton LT_FEMUR")];
		LT_HAND.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton LT_HAND")];
		LT_FOREARM.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton LT_FOREARM")];
		LT_HUMEROUS.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton LT_HUMEROUS")];
		RT_FOOT.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton RT_FOOT")];
		RT_SHIN.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton RT_SHIN")];
		RT_FEMUR.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton RT_FEMUR")];
		RT_HAND.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton RT_HAND")];
		RT_FOREARM.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton RT_FOREARM")];
		RT_HUMEROUS.renderer.material = skeletonMaterials[PlayerPrefs.GetInt("Skeleton RT_HUMEROUS")];

		GetSavedSkeletonName();
	}

	private void GetSavedSkeletonName()
	{
		// A missing key comes back as an empty string, which falls through to the default name.
		string strName = PlayerPrefs.GetString(SKELETON_NAME_KEY);
		if (strName.Length == 0)
			strName = "Stan";

		skeletonNameLabel.text = strName;
	}
	
	private void SetSkeletonName(string strName)
	{
		// Removing the handler first makes each prompt result apply once; if it stayed subscribed,
		// later prompt results would run this again.
		EtceteraAndroidManager.promptFinishedWithTextEvent -= SetSkeletonName;

		skeletonNameLabel.text = strName;

		// Saved under the same key GetSavedSkeletonName reads, so the name is still there after a
		// restart.
		PlayerPrefs.SetString(SKELETON_NAME_KEY, strName);
	}

	private void skeletonName()
	{
		string title = "Enter your Skeletons name";
		string message = "This is the name of the your Skeleton";
		string defaultText = "Stan";
		EtceteraAndroid.showAlertPrompt( title, message, defaultText, defaultText, "OK", "Cancel" );
		// Subscribed after the prompt is shown; each call here adds one handler and each run of
		// SetSkeletonName removes one.
		EtceteraAndroidManager.promptFinishedWithTextEvent += SetSkeletonName;
	}

	// A prompt cancelled, or still open when the skeleton goes, must not call back into it later.
	void OnDestroy()
	{
		EtceteraAndroidManager.promptFinishedWithTextEvent -= SetSkeletonName;
	}
	
	/// <summary>
	/// Flips only the head flag; the next setMat call paints JAW and SKULL only while it is true.
	/// </summary>
	private void setActiveObjectHead()
	{
		if(!headActiveBool)
		{
			headActiveBool = true;
		} else
		{
			headActiveBool = false;
		}
		
	}
	
	/// <summary>
	/// Flips only the body flag, which controls PELVIS and TORSO.
	/// </summary>
	private void setActiveObjectBody()
	{
		if(!bodyActiveBool)
		{
			bodyActiveBool = true;
		} else
		{
			bodyActiveBool = false;
		}
	}
	
	/// <summary>
	/// Flips only the arms flag, which controls both hands, forearms and humerous parts.
	/// </summary>
	private void setActiveObjectArms()
	{
		if(!armsActiveBool)
		{
			armsActiveBool = true;
		} else
		{
			armsActiveBool = false;
		}
	}
	
	/// <summary>
	/// Flips only the legs flag, which controls both feet, shins and femurs.
	/// </summary>
	private void setActiveObjectLegs()
	{
		if(!legsActiveBool)
		{
			legsActiveBool = true;
		} else
		{
			legsActiveBool = false;
		}
	}
	
	/// <summary>
	/// Turns every group on, or all of them off on the next call.
	/// </summary>
	private void setActiveAll()
	{
		if(!allActiveBool)
		{
			allActiveBool = true;
		} else
		{
			allActiveBool = false;
		}
		// All four group flags copy the new all-flag, which overwrites single choices. Example:
		// head on and allActiveBool false; one call sets allActiveBool and all four flags true,
		// and the next call sets all four false, head included.
		headActiveBool = bodyActiveBool = armsActiveBool = legsActiveBool = allActiveBool;
	}
	
	private void setRandomMatAll()
	{
		// Random.Range with ints excludes the upper bound, so the index runs from 1 to Length - 1
		// and never picks material 0; with twelve materials it is 1 to 11.
		activeObjectMaterialID = Random.Range(1,skeletonMaterials.Length);
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		// Each group gets its own draw, whatever the flags say; afterwards the shared fields hold
		// the legs' pick.
		setMatHead();
				
		activeObjectMaterialID = Random.Range(1,skeletonMaterials.Length);
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		setMatBody();
				
		activeObjectMaterialID = Random.Range(1,skeletonMaterials.Length);
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		setMatArms();
				
		activeObjectMaterialID = Random.Range(1,skeletonMaterials.Length);
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		setMatLegs();
	}
	
	private void setMat0()
	{
		// setMat0 to setMat11 differ only in this index; both shared fields must be set before any
		// writer reads them.
		activeObjectMaterialID = 0;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		// A group whose flag is false keeps its current material and its saved index.
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat1()
	{
		activeObjectMaterialID = 1;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat2()
	{
		activeObjectMaterialID = 2;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat3()
	{
		activeObjectMaterialID = 3;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat4()
	{
		activeObjectMaterialID = 4;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat5()
	{
		activeObjectMaterialID = 5;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat6()
	{
		activeObjectMaterialID = 6;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat7()
	{
		activeObjectMaterialID = 7;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat8()
	{
		activeObjectMaterialID = 8;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat9()
	{
		activeObjectMaterialID = 9;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat10()
	{
		activeObjectMaterialID = 10;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMat11()
	{
		activeObjectMaterialID = 11;
		activeObjectMaterial = skeletonMaterials[activeObjectMaterialID];
		
		if(headActiveBool)
		{
			setMatHead();
		}
		if(bodyActiveBool)
		{
			setMatBody();
		}
		if(armsActiveBool)
		{
			setMatArms();
		}
		if(legsActiveBool)
		{
			setMatLegs();
		}
	}
	
	private void setMatHead()
	{
		// Each part's material and its PlayerPrefs entry are written together, under the key Start
		// reads, so what is shown matches what reloads.
		JAW.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton JAW", activeObjectMaterialID);
		SKULL.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton SKULL", activeObjectMaterialID);
	}
	
	private void setMatBody()
	{
		// Same pattern for the two body parts; the key text must match the one in Start exactly.
		PELVIS.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton PELVIS", activeObjectMaterialID);
		TORSO.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton TORSO", activeObjectMaterialID);
	}
	
	private void setMatArms()
	{
		// All six arm parts, left and right, get one material and one saved index.
		LT_HAND.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_HAND", activeObjectMaterialID);
		LT_FOREARM.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_FOREARM", activeObjectMaterialID);
		LT_HUMEROUS.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_HUMEROUS", activeObjectMaterialID);
		RT_HAND.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_HAND", activeObjectMaterialID);
		RT_FOREARM.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_FOREARM", activeObjectMaterialID);
		RT_HUMEROUS.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_HUMEROUS", activeObjectMaterialID);
	}
	
	private void setMatLegs()
	{
		// All six leg parts, left and right, get one material and one saved index.
		LT_FOOT.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_FOOT", activeObjectMaterialID);
		LT_SHIN.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_SHIN", activeObjectMaterialID);
		LT_FEMUR.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_FEMUR", activeObjectMaterialID);
		RT_FOOT.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_FOOT", activeObjectMaterialID);
		RT_SHIN.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_SHIN", activeObjectMaterialID);
		RT_FEMUR.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_FEMUR", activeObjectMaterialID);
	}
	
	/// <summary>
	/// Paints every bone with the shared material whatever the flags say, but forces both eyes to
	/// material 0 and saves that under eye keys that Start does not read.
	/// </summary>
	private void setMatAll()
	{
		PELVIS.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton PELVIS", activeObjectMaterialID);
		TORSO.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton TORSO", activeObjectMaterialID);
		JAW.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton JAW", activeObjectMaterialID);
		SKULL.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton SKULL", activeObjectMaterialID);
		LT_EYE.renderer.material = skeletonMaterials[0];
		PlayerPrefs.SetInt("Skeleton LT_EYE", 0);
		LT_FOOT.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_FOOT", activeObjectMaterialID);
		LT_SHIN.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_SHIN", activeObjectMaterialID);
		LT_FEMUR.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_FEMUR", activeObjectMaterialID);
		LT_HAND.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_HAND", activeObjectMaterialID);
		LT_FOREARM.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_FOREARM", activeObjectMaterialID);
		LT_HUMEROUS.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton LT_HUMEROUS", activeObjectMaterialID);
		RT_EYE.renderer.material = skeletonMaterials[0];
		PlayerPrefs.SetInt("Skeleton RT_EYE", 0);
		RT_FOOT.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_FOOT", activeObjectMaterialID);
		RT_SHIN.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_SHIN", activeObjectMaterialID);
		RT_FEMUR.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_FEMUR", activeObjectMaterialID);
		RT_HAND.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_HAND", activeObjectMaterialID);
		RT_FOREARM.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_FOREARM", activeObjectMaterialID);
		RT_HUMEROUS.renderer.material = activeObjectMaterial;
		PlayerPrefs.SetInt("Skeleton RT_HUMEROUS", activeObjectMaterialID);
	}
}
