// Stand-in for Unity's runtime services that the game calls: Time, Screen, Input, Application,
// Debug, Resources and assets, rendering, sound, animation, colliders, Physics2D, Camera,
// SceneManager and yield instructions. Written from the game's callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
		internal static void ResetClock()
		{
			timeScale = 1f; deltaTime = 0f; unscaledDeltaTime = 0f; time = 0f; frameCount = 0;
		}
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
	}

	/// <summary>The host sets the touch: Fire1 and the mouse position in screen pixels.</summary>
	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string>();
		public static Vector3 mousePosition { get; set; }
		public static bool GetButton(string name) => buttons.Contains(name);
		public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
		internal static void Reset() { buttons.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Application
	{
		public static bool isShowingSplashScreen => false;
		/// <summary>There is no browser here: the URL is printed.</summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object m) => Console.Error.WriteLine(m);
		public static void LogWarning(object m) => Console.Error.WriteLine(m);
		public static void LogError(object m) => Console.Error.WriteLine(m);
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Loads src/Resources/PATH.prefab (a GameObject asset), PATH.json (a TextAsset)
	/// and PATH.wav (an AudioClip placeholder); null for a name the project lacks.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out var o)) return o;
			string b = Path.Combine(Engine.DataPath, "Resources", path);
			if (File.Exists(b + ".prefab")) o = SceneFile.LoadPrefab(b + ".prefab");
			else if (File.Exists(b + ".json")) o = new TextAsset(Path.GetFileName(path), File.ReadAllText(b + ".json"));
			else if (File.Exists(b + ".wav")) o = new AudioClip(Path.GetFileName(path));
			else return null;
			return cache[path] = o;
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	/// <summary>Stores its parameters; there is no animation.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string n, bool v) => parameters[n] = v;
		public void SetInteger(string n, int v) => parameters[n] = v;
	}

	/// <summary>No sound is made: it keeps what a listener would hear (clip, volume, playing).</summary>
	public class AudioSource : Behaviour
	{
		/// <summary>The last one-shot clip and its volume, for the host to show.</summary>
		public static string lastOneShot;
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		[SerializeField] float m_Volume = 1f;
		public bool isPlaying { get; private set; }
		public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void UnPause() => isPlaying = clip != null;
		public void PlayOneShot(AudioClip c) => lastOneShot = (c == null ? "(none)" : c.name) + " volume " + volume;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }

	public class Collider2D : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public static class Physics2D
	{
		/// <summary>The first active, enabled BoxCollider2D whose world box holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 p)
		{
			foreach (BoxCollider2D b in Engine.LiveComponents(typeof(BoxCollider2D)))
			{
				if (!b.enabled) continue;
				Vector3 c = b.transform.position, s = b.transform.lossyScale;
				if (Math.Abs(p.x - c.x) <= b.size.x * Math.Abs(s.x) / 2f && Math.Abs(p.y - c.y) <= b.size.y * Math.Abs(s.y) / 2f)
					return b;
			}
			return null;
		}
	}

	/// <summary>Orthographic only: world units per pixel follow orthographicSize and the viewport rect.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main => (Camera)Engine.LiveComponents(typeof(Camera)).FirstOrDefault(c => c.CompareTag("MainCamera"));

		float UnitsPerPixel => 2f * orthographicSize / (rect.height * Screen.height);
		Vector2 ViewCentre => new Vector2((rect.x + rect.width / 2f) * Screen.width, (rect.y + rect.height / 2f) * Screen.height);

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (s.x - ViewCentre.x) * UnitsPerPixel, p.y + (s.y - ViewCentre.y) * UnitsPerPixel, p.z + s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(ViewCentre.x + (w.x - p.x) / UnitsPerPixel, ViewCentre.y + (w.y - p.y) / UnitsPerPixel, w.z - p.z);
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame every root not kept by DontDestroyOnLoad is destroyed
		/// and src/Scenes/NAME.json is loaded.</summary>
		public static AsyncOperation LoadSceneAsync(string name) => Engine.LoadSceneAsync(name);
	}
}
