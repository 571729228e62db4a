// Stand-in for Unity's Animator (states end at once; the clip events are a table the host sets),
// audio, particles, renderers, camera, GUI and image assets: plain fields, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		/// <summary>
		/// Always 0, whereas Unity gives the clip's length in seconds.
		/// </summary>
		public float length { get { return 0f; } }
		public int fullPathHash { get { return Animator.StringToHash(state ?? ""); } }
		public int shortNameHash { get { return fullPathHash; } }
		public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
	}

	/// <summary>Clips are art, so every state ends at once (normalizedTime 1). The events the missing clips
	/// would fire come from <see cref="clipEvents"/>: "State" or "ComponentType.State" to the names of the
	/// methods (space-separated, in order), called one frame after the state starts.</summary>
	public sealed class Animator : Behaviour
	{
		public static readonly Dictionary<string, string> clipEvents = new Dictionary<string, string>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state;
		public float speed = 1f;
		public bool applyRootMotion;
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>The states played, oldest first.</summary>
		public readonly List<string> played = new List<string>();

		/// <summary>
		/// This hash is not Unity's, so compare it only with values made by this same method.
		/// </summary>
		public static int StringToHash(string name) { unchecked { int h = 17; foreach (var c in name) h = h * 31 + c; return h; } }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		/// <summary>
		/// The layer and normalizedTime arguments are ignored, and CrossFade below plays at once
		/// with no blend.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			played.Add(stateName);
			var events = new List<KeyValuePair<MonoBehaviour, string>>();
			foreach (var c in gameObject.GetComponents<MonoBehaviour>())
				if (clipEvents.TryGetValue(c.GetType().Name + "." + stateName, out var m)) events.Add(new KeyValuePair<MonoBehaviour, string>(c, m));
			if (events.Count == 0 && clipEvents.TryGetValue(stateName, out var method))
				foreach (var c in gameObject.GetComponents<MonoBehaviour>()) events.Add(new KeyValuePair<MonoBehaviour, string>(c, method));
			var go = gameObject;
			Host.Later(1, () =>
			{
				foreach (var e in events)
					foreach (var name in e.Value.Split(' '))
						if (e.Key && state == stateName && go.activeInHierarchy) Host.CallByName(e.Key, name, null);
			});
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void Stop() { state = null; }
		public void Rebind() { }
		public void Update(float deltaTime) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state, normalizedTime = 1f }; }
		public bool IsInTransition(int layerIndex) { return false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		/// <summary>
		/// A trigger stays set until ResetTrigger, whereas Unity clears it when a transition uses
		/// it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
	}
	public class RuntimeAnimatorController : Object { }

	public sealed class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		bool playing;
		/// <summary>
		/// Stays true until Stop or Pause, whereas Unity's turns false when a non-looping clip
		/// ends; playOnAwake starts nothing here.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null; } }
		public void Play() { playing = true; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
	public sealed class AudioListener : Behaviour { public static float volume = 1f; }

	public sealed class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Clear() { }
		public void Simulate(float t) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material, sharedMaterial;
		/// <summary>
		/// A fixed one-unit box at the position, whereas Unity sizes it from the mesh or sprite.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public sealed class MeshRenderer : Renderer { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; }
		public Material(Shader shader) { }
		/// <summary>
		/// Any property name sets color, whereas Unity changes color only through the main color
		/// property.
		/// </summary>
		public void SetColor(string name, Color c) { color = c; }
		public void SetFloat(string name, float v) { }
	}
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class TextAsset : Object { public string text = ""; public byte[] bytes = new byte[0]; }

	public sealed class Camera : Behaviour
	{
		/// <summary>The scene's camera: the first one found, else a blank "Main Camera".</summary>
		public static Camera main
		{
			get
			{
				// The first camera of any tag, or a new one when none exist; Unity gives the
				// enabled camera tagged MainCamera, or null.
				var cam = (Camera)FindObjectOfType(typeof(Camera));
				return cam ?? new GameObject("Main Camera").AddComponent<Camera>();
			}
		}
		public float orthographicSize = 5f, fieldOfView = 60f, depth;
		public bool orthographic = true;
		public Color backgroundColor;
		public int cullingMask = -1;
		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
		/// <summary>
		/// The camera is always treated as orthographic, and z passes through unchanged, whereas
		/// Unity treats z as distance from the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		internal int w = 4, h = 4;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public sealed class Texture2D : Texture
	{
		byte[] encoded;
		public Texture2D(int width, int height) { w = width; h = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }
		/// <summary>Keeps the bytes and reads the size from a PNG header; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
			w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			encoded = data;
			return true;
		}
		public byte[] EncodeToPNG() { return encoded ?? new byte[0]; }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) { return Color.white; }
		public void Resize(int width, int height) { w = width; h = height; }
	}
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		/// <summary>
		/// Assumes 100 pixels per unit and ignores the pivot and the pixelsPerUnit argument.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
		public Sprite() { texture = new Texture2D(4, 4); rect = new Rect(0, 0, 4, 4); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public static class Input
	{
		public static bool GetMouseButtonDown(int b) { return false; }
		public static bool GetMouseButtonUp(int b) { return false; }
		public static bool GetMouseButton(int b) { return false; }
		public static bool GetKeyDown(KeyCode k) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled;
	}
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Random
	{
		/// <summary>
		/// Fixed seed 0, so runs repeat, whereas Unity seeds differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>Stand-in for the standard assets' blur image effect: plain fields.</summary>
	public class Blur : UnityEngine.MonoBehaviour
	{
		public int iterations = 3;
		public float blurSpread = 0.6f;
	}
	/// <summary>Stand-in for the standard assets' screen overlay image effect: plain fields.</summary>
	public class ScreenOverlay : UnityEngine.MonoBehaviour
	{
		public enum OverlayBlendMode { Additive, ScreenBlend, Multiply, Overlay, AlphaBlend }
		public OverlayBlendMode blendMode = OverlayBlendMode.Overlay;
		public float intensity = 1f;
		public UnityEngine.Texture2D texture;
	}
}
