/*
 * A MonoBehaviour whose Start and Update hooks contain no statements.
 */
using UnityEngine;

public class DeviceQualitySettings : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
		
	}
}
