// Stand-in for the Unity engine's rendering, audio, animation and camera components: plain state the scripts set and read, cameras that cast rays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetTexture(string property, Texture t) { m_textures[property] = t; }
		public Texture GetTexture(string property) { Texture t; return m_textures.TryGetValue(property, out t) ? t : null; }
		public void SetColor(string property, Color c) { m_colors[property] = c; }
		public Color GetColor(string property) { Color c; return m_colors.TryGetValue(property, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		/// <summary>The object's own material, made on first use as the engine does.</summary>
		public Material material { get { if (m_material == null) m_material = new Material(); return m_material; } set { m_material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 p) { positions[index] = p; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>The clips started by PlayOneShot, in order.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationState
	{
		public string name;
		public WrapMode wrapMode;
	}

	/// <summary>Keeps the clip names it is told to play; nothing moves.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		/// <summary>The clip playing now, and every clip started, in order.</summary>
		public string playing;
		public readonly List<string> played = new List<string>();

		public AnimationState this[string clip]
		{
			get
			{
				AnimationState s;
				if (!m_states.TryGetValue(clip, out s)) m_states[clip] = s = new AnimationState { name = clip };
				return s;
			}
		}

		public bool Play(string clip) { return Play(clip, PlayMode.StopSameLayer); }
		public bool Play(string clip, PlayMode mode) { playing = clip; played.Add(clip); return true; }
		public void CrossFade(string clip) { Play(clip); }
		public void CrossFade(string clip, float fadeLength) { Play(clip); }
		public bool isPlaying { get { return playing != null; } }
		public void Stop() { playing = null; }
	}

	public class Camera : Behaviour
	{
		/// <summary>The vertical field of view in degrees.</summary>
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera of an active object tagged MainCamera, else the first enabled camera of an active object.</summary>
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (GameObject go in PlayerLoop.s_objects)
				{
					if (!go.active) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (any == null) any = c;
				}
				return any;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>The ray from the camera through a screen point (pixels, y up), for a perspective view along the camera's forward axis.</summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float nx = (screen.x / Screen.width) * 2f - 1f;
			float ny = (screen.y / Screen.height) * 2f - 1f;
			Vector3 local = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		/// <summary>Where a world point lands on the screen (pixels, y up; z is the depth along the view).</summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float nx = local.x / (local.z * tanHalf * aspect), ny = local.y / (local.z * tanHalf);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
