// Stand-in for the Unity engine: the host's side, which runs frames, loads scenes and feeds input and collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		internal static int pendingLevel = -1;

		/// <summary>
		/// Lays out scene n from the game's classes and returns its name.
		/// </summary>
		public static Func<int, string> SceneBuilder;

		/// <summary>
		/// Called each frame after the physics step, where the host delivers collisions.
		/// </summary>
		public static Action AfterPhysics;

		/// <summary>
		/// Every Debug.Log line since the last Reset.
		/// </summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>
		/// Destroys everything, kept objects too, and starts time, input, preferences (read from
		/// prefsFile) and the services' stand-ins afresh.
		/// </summary>
		public static void Reset(string prefsFile, int seed = 1)
		{
			DestroyRoots(true);
			invokes.Clear();
			pendingLevel = -1;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Input.mousePosition = Vector3.zero;
			Input.held = false;
			Input.EndFrame();
			Screen.width = 1080;
			Screen.height = 1920;
			Application.loadedLevel = 0;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AudioListener.volume = 1;
			PlayerPrefs.Use(prefsFile);
			Random.source = new System.Random(seed);
			Log.Clear();
			Soomla.Store.SoomlaStore.Restart();
			UTNotifications.Manager.Instance.scheduled.Clear();
		}

		/// <summary>
		/// Destroys every object not kept across loads, then has the builder lay out the level.
		/// </summary>
		public static void LoadScene(int level)
		{
			DestroyRoots(false);
			Application.loadedLevel = level;
			building = true;
			try {
				Application.loadedLevelName = SceneBuilder(level);
			}
			finally {
				building = false;
			}
			foreach (GameObject go in objects.ToList())
				Enter(go);
		}

		static void DestroyRoots(bool keptToo)
		{
			foreach (GameObject go in objects.ToList())
				if (!go.destroyed && go.transform.parent == null && (keptToo || !go.kept))
					Object.Destroy(go);
		}

		/// <summary>
		/// Takes an object out of the scene, as a prefab: it gets no messages, its clones do.
		/// </summary>
		public static void Asset(GameObject go)
		{
			go.inScene = false;
			foreach (Transform child in go.transform.children)
				Asset(child.gameObject);
		}

		/// <summary>
		/// One frame of deltaTime seconds, with one fixed step.
		/// </summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			foreach (Component c in Scripts())
				if (!c.started && Live(c)) {
					c.started = true;
					Send(c, "Start");
				}
			Broadcast("FixedUpdate");
			foreach (Rigidbody body in Live<Rigidbody>())
				if (!body.isKinematic) {
					body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * deltaTime;
					body.transform.position = body.transform.position + body.velocity * deltaTime;
				}
			AfterPhysics?.Invoke();
			Broadcast("Update");
			for (int next = NextInvoke(); next >= 0; next = NextInvoke()) {
				var call = invokes[next];
				invokes.RemoveAt(next);
				Send(call.target, call.method);
			}
			Broadcast("OnPostRender");
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
			Input.EndFrame();
		}

		/// <summary>
		/// Runs frames for the given seconds.
		/// </summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.001f; t += 0.02f)
				Frame();
		}

		/// <summary>
		/// Sets the mouse for the next frame: its position and whether button 0 is held.
		/// </summary>
		public static void Mouse(Vector2 position, bool held)
		{
			Input.mousePosition = position;
			Input.down = held && !Input.held;
			Input.up = !held && Input.held;
			Input.held = held;
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		/// <summary>
		/// Delivers a collision of the other object to every script on the target.
		/// </summary>
		public static void Collide(GameObject target, GameObject other)
		{
			foreach (Component c in target.components.ToList())
				Send(c, "OnCollisionEnter", new Collision { gameObject = other });
		}

		static int NextInvoke()
		{
			int best = -1;
			for (int i = 0; i < invokes.Count; i++)
				if (invokes[i].time <= Time.time + 0.0001f && (best < 0 || invokes[i].time < invokes[best].time))
					best = i;
			return best;
		}

		static List<Component> Scripts()
		{
			return objects.Where(go => go.inScene).SelectMany(go => go.components).Where(c => c is MonoBehaviour && c.awoken).ToList();
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (Component c in Scripts())
				if (c.started && Live(c))
					Send(c, message);
		}

		internal static IEnumerable<T> Live<T>()
		{
			return objects.SelectMany(go => go.components).OfType<T>().Where(c => Live(c as Component)).ToList();
		}

		/// <summary>
		/// Wakes the components of an object that is in the scene and active, and its children's.
		/// </summary>
		internal static void Enter(GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToList())
				if (!c.awoken && go.activeInHierarchy) {
					c.awoken = true;
					Send(c, "Awake");
				}
			foreach (Transform child in go.transform.children.ToList())
				Enter(child.gameObject);
		}

		/// <summary>
		/// Calls a message by name, public or not, on the component's own class or a base class.
		/// </summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				methods[(type, message)] = method;
			}
			try {
				method?.Invoke(c, args);
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
