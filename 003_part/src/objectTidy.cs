/*
 * Destroys its own GameObject timeToDestroy seconds after Start, only when its name equals
 * tidyName.
 */
using UnityEngine;
using System;

[System.Serializable]
public class objectTidy : MonoBehaviour
{
    public float timeToDestroy = 5;
    public string tidyName;

    public void Start ()
    {	
        if(this.gameObject.name == tidyName)
        {
           Destroy(this.gameObject, timeToDestroy); 
        }
    }
}
