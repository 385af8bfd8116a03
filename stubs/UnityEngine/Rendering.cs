// Stand-in for the engine's rendering side, with nothing drawn: textures with their sizes, the
// web cams (a front and a back device), materials, renderers, particle emitters, and a camera with
// a simple perspective projection between screen and world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public struct WebCamDevice
	{
		internal string m_name;
		internal bool m_front;

		public string name { get { return m_name; } }
		public bool isFrontFacing { get { return m_front; } }
	}

	public sealed class WebCamTexture : Texture
	{
		private bool m_playing;
		internal readonly string m_deviceName;

		public WebCamTexture(string deviceName)
		{
			m_deviceName = deviceName;
			name = deviceName;
			width = 640;
			height = 480;
		}

		public static WebCamDevice[] devices
		{
			get
			{
				// This stub always gives these two fixed devices; Unity lists the cameras actually
				// present.
				WebCamDevice back = new WebCamDevice();
				back.m_name = "Back Camera";
				WebCamDevice front = new WebCamDevice();
				front.m_name = "Front Camera";
				front.m_front = true;
				return new WebCamDevice[] { back, front };
			}
		}

		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, Vector2> m_textureScales = new Dictionary<string, Vector2>();

		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, Vector2> scale in source.m_textureScales) m_textureScales[scale.Key] = scale.Value;
		}

		public Texture mainTexture { get; set; }

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_textureScales[propertyName] = scale;
		}
	}

	public class Renderer : Component
	{
		private bool m_enabled = true;
		private Material m_shared;
		private bool m_instanced;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_shared; }
			set { m_shared = value; m_instanced = false; }
		}

		// As the engine does, reading the material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (m_shared != null && !m_instanced)
				{
					m_shared = new Material(m_shared);
					m_shared.name = m_shared.name + " (Instance)";
					m_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; m_instanced = true; }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
	}

	public sealed class Camera : Behaviour
	{
		internal float m_fieldOfView = 60f;

		// The first enabled camera in the scene.
		public static Camera main
		{
			get
			{
				// No tag is checked here; Unity's Camera.main is the first enabled camera tagged
				// MainCamera.
				foreach (GameObject go in Engine.AllObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		private float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depth = local.z != 0f ? local.z : 1e-5f;
			return new Vector3(Screen.width * 0.5f + local.x * Focal / depth, Screen.height * 0.5f + local.y * Focal / depth, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * position.z / Focal,
				(position.y - Screen.height * 0.5f) * position.z / Focal, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 through = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, through - transform.position);
		}
	}
}
