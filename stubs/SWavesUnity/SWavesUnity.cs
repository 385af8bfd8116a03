// Stand-in for the SWavesUnity analytics and cross-sell plug-in: events are logged with their
// properties, and the cross-sell view or overlay is "shown" and "closed"
// by the user at once: the presented callback comes on the next frame, the dismissed one on the
// frame after.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SWavesUnity : MonoBehaviour
{
	private Action m_presented;
	private Action m_dismissed;
	private bool m_showing;
	private string m_appKey;

	// The plug-in's object in the scene, made on first use as the plug-in makes it.
	public static SWavesUnity Instance
	{
		get
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				SWavesUnity found = go.GetComponent<SWavesUnity>();
				if (found != null) return found;
			}
			return (SWavesUnity)new GameObject("SWavesUnity").AddComponent(typeof(SWavesUnity));
		}
	}

	public void Initialize(string appKey, string secret)
	{
		m_appKey = appKey;
		Debug.Log("[SWavesUnity] initialized with app key \"" + appKey + "\"" + (string.IsNullOrEmpty(secret) ? " and no secret" : ""));
	}

	public void RecordEvent(string eventName)
	{
		Record(eventName, null);
	}

	public void RecordEventWithProperties(string eventName, Dictionary<string, string> properties)
	{
		Record(eventName, properties);
	}

	private void Record(string eventName, Dictionary<string, string> properties)
	{
		StringBuilder line = new StringBuilder(eventName);
		if (properties != null)
		{
			line.Append(" {");
			bool first = true;
			foreach (KeyValuePair<string, string> property in properties)
			{
				line.Append(first ? " " : ", ").Append(property.Key).Append('=').Append(property.Value);
				first = false;
			}
			line.Append(" }");
		}
		Debug.Log("[SWavesUnity] event" + (m_appKey == null ? " (not initialized)" : "") + ": " + line);
	}

	public void SetXSellViewPresentedCallback(Action callback)
	{
		m_presented = callback;
	}

	public void SetXSellViewDismissedCallback(Action callback)
	{
		m_dismissed = callback;
	}

	public void ShowCrossSellView()
	{
		Show("cross-sell view");
	}

	public void ShowCrossSellOverlay()
	{
		Show("cross-sell overlay");
	}

	// A callback's exception is the game's, logged as the engine logs it.
	private static void Call(Action callback)
	{
		if (callback == null) return;
		try
		{
			callback();
		}
		catch (Exception e)
		{
			Debug.LogScriptException(e);
		}
	}

	// One view at a time: a request while one is up is logged and dropped.
	private void Show(string what)
	{
		if (m_showing)
		{
			Debug.Log("[SWavesUnity] " + what + " requested while one is showing");
			return;
		}
		m_showing = true;
		Debug.Log("[SWavesUnity] showing the " + what);
		Engine.OnNextFrame(delegate
		{
			Engine.OnNextFrame(delegate
			{
				m_showing = false;
				Debug.Log("[SWavesUnity] the " + what + " was closed");
				Call(m_dismissed);
			});
			Call(m_presented);
		});
	}
}
