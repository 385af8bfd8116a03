/*
 * Starts an asynchronous load of the scene named levelName as soon as the object starts, logging
 * once it completes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class loadLevel : MonoBehaviour
{
	public string levelName;

	public virtual IEnumerator Start(){
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		yield return async;
		Debug.Log("Loading complete");
	}
}
