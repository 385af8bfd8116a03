/*
 * Unity asset holding a library config, hidden in the Inspector, and a template Animation.
 */
using System;
using UnityEngine;
using SageInternal;

[Serializable]
public class SageLibraryAsset : ScriptableObject
{
	//Config
	[SerializeField, HideInInspector]
	public SageLibraryConfig Config;

	//Editor
	[SerializeField]
	public Animation TemplateAnimation = null;
}
