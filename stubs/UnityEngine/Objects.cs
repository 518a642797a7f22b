// Stand-in for the Unity engine: objects, components, transforms and the messages sent to scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// As in the engine, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (a is null)
				return b is null || b.destroyed;
			if (b is null)
				return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Clones a game object with its children and components; references that point inside the
		/// original point inside the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, and a component argument throws
			// InvalidCastException. Unity clones that component's game object and returns the
			// matching component.
			GameObject source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = Copy(source, null, map);
			foreach (Object copied in map.Values)
				foreach (Type type in Ancestry(copied.GetType()))
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(copied) is Object target && map.TryGetValue(target, out Object inside))
							field.SetValue(copied, inside);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			EngineHost.Enter(clone);
			return clone;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// Every copied child also gets (Clone) added to its name, while Unity adds it only to
			// the root of the copy.
			var clone = new GameObject(source.name + "(Clone)", source.transform.GetType());
			clone.active = source.active;
			map[source] = clone;
			map[source.transform] = clone.transform;
			Transform t = clone.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (t is RectTransform rect) {
				rect.sizeDelta = ((RectTransform)source.transform).sizeDelta;
				rect.offsetMax = ((RectTransform)source.transform).offsetMax;
			}
			t.SetParent(parent);
			foreach (Component c in source.components.Skip(1)) {
				// Copies every field shallowly, private and unserialized ones included, so lists
				// and arrays are shared with the original. Unity copies only serialized fields.
				var copy = (Component)c.MemberwiseClone();
				copy.awoken = copy.started = false;
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToList())
				Copy(child.gameObject, t, map);
			return clone;
		}

		static IEnumerable<Type> Ancestry(Type type)
		{
			for (; type != null && type != typeof(Object); type = type.BaseType)
				yield return type;
		}

		/// <summary>
		/// Destroys the object at once, during the call, whereas Unity destroys objects at the end
		/// of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToList())
					Destroy(child.gameObject);
				go.transform.SetParent(null);
				EngineHost.objects.Remove(go);
				foreach (Component c in go.components)
					Finish(c);
			}
			else if (obj is Component c) {
				Finish(c);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Finish(Component c)
		{
			if (c.awoken)
				EngineHost.Send(c, "OnDestroy");
			c.destroyed = true;
			EngineHost.invokes.RemoveAll(i => i.target == c);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineHost.Live<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.Live<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		internal bool inScene = true;

		public Transform transform { get { return (Transform)components[0]; } }

		/// <summary>
		/// With RectTransform among the types, the object gets a RectTransform, as interface
		/// objects do.
		/// </summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			EngineHost.objects.Add(this);
			foreach (Type type in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(type);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				EngineHost.Enter(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Enter(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so switching it sends no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Calls the named method once when Time.time reaches the delay, even on an inactive object.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add((this, methodName, Time.time + time));
		}
	}

	/// <summary>
	/// Position and rotation compose through the parents; scale does not.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get; private set; }

		/// <summary>
		/// Keeps localPosition and localRotation, so the world position moves with the new parent.
		/// Unity's SetParent keeps the world position by default.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
	}

	/// <summary>
	/// The anchored position is the local position; the rect is sizeDelta around the pivot.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 offsetMax;

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
