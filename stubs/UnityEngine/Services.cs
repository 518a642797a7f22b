// Stand-in for the Unity engine: time, input, screen, application, preferences, log, physics bodies and plain media holders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum TextureFormat { RGB24 }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>
	/// Set by the host each frame (EngineHost.Mouse, EngineHost.PressKey); no touches on a desktop.
	/// </summary>
	public static class Input
	{
		internal static bool held, down, up;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		/// <summary>
		/// Only button 0 ever reports a press; other buttons always give false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void EndFrame()
		{
			down = up = false;
			keysDown.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed fields of 1080 by 1920 that scripts may overwrite. In Unity they are
		/// read-only and come from the real display.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return 10; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;

		/// <summary>
		/// The level loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) { EngineHost.pendingLevel = index; }

		/// <summary>
		/// Writes the preferences, as the engine does at quit.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	/// <summary>
	/// Kept in memory, read from the host's file at first use and written to it by Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> values;

		internal static void Use(string path)
		{
			file = path;
			values = null;
		}

		static Dictionary<string, string> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (file != null && File.Exists(file))
						foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2))
							values[pair[0]] = pair[1];
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		/// <summary>
		/// Parses whatever text is stored, so a key saved with SetInt also reads back as a float.
		/// Unity returns the default for a key stored as another type.
		/// </summary>
		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}

		public static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	/// <summary>
	/// Writes one line to standard output and keeps it in EngineHost.Log.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
			EngineHost.Log.Add(message?.ToString());
		}
	}

	/// <summary>
	/// Mass 1 under gravity; the host's frame moves it by its velocity unless it is kinematic.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			// Changes velocity at once by force times Time.deltaTime, while Unity's default force
			// mode applies it at the next physics step.
			velocity = velocity + force * Time.deltaTime;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;

		public void Play(string stateName, int layer, float normalizedTime)
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true from then on, because no clip ever ends here.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public void SetColor(string propertyName, Color value) { color = value; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public GameObject currentSelectedGameObject;
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Game.cs names this namespace and uses nothing from it.
	/// </summary>
	public interface ISocialPlatform
	{
	}
}
