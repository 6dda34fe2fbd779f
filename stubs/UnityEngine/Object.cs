// Stand-in for the Unity engine (a host program, not rebuilt): objects, components and the
// scene hierarchy, with only the members the game's scripts call. Host.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool alive { get { return !destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && o.alive; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !alive; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, unlike Unity, which adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		internal Object RawCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T Instantiate<T>(T original) where T : Object { return Host.Instantiate(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Host.Instantiate(original);
			GameObject go = copy is Component c ? c.gameObject : copy as GameObject;
			go.transform.position = position;
			go.transform.rotation = rotation;
			return copy;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c.alive).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, keepOnLoad, prefab;
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Attach(new Transform());
			Host.objects.Add(this);
		}
		internal GameObject(string name, bool bare) { this.name = name; }

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Host.ActivationChanged(this, activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI")
			{
				if (!(transform is RectTransform)) components[0] = transform.ConvertTo(new RectTransform());
				if (type == typeof(RectTransform)) return transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Added(c);
			return c;
		}
		public T GetComponent<T>() { return components.Where(c => c.alive).OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.Where(c => c.alive).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>Active objects only, as Unity finds them.</summary>
		public static GameObject Find(string name)
		{
			// A name containing '/' is compared whole, unlike Unity, which walks it down the
			// hierarchy as a path.
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>Calls the named method on every component that has one, any visibility; no receiver, nothing happens.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.alive) continue;
				MethodInfo m = Host.FindMethod(c.GetType(), methodName);
				// When no component has the method, nothing is logged, unlike Unity, which by
				// default reports an error for a message with no receiver.
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? new object[0] : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
				Host.Invoke(c, m, args);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool alive { get { return !destroyed && gameObject != null && !gameObject.destroyed; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		/// <summary>Lets a copied component take its own copy of what it must not share with the original.</summary>
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Host.FindMethod(GetType(), methodName).Invoke(this, null));
		}
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 euler;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform ConvertTo(Transform other)
		{
			other.gameObject = gameObject;
			other.parentTransform = parentTransform;
			other.children = children;
			other.localPosition = localPosition;
			other.localScale = localScale;
			other.euler = euler;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
			foreach (Transform child in children) child.parentTransform = other;
			return other;
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			bool before = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
			if (before != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject, gameObject.activeInHierarchy);
		}

		/// <summary>
		/// World position is the parents' local positions added up, ignoring their rotation and
		/// scale, unlike Unity. A child at (1,0,0) under a parent at (2,0,0) scaled by 2 is at
		/// (3,0,0) here, where Unity gives (4,0,0).
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		/// <summary>Plain Euler angles, read back in 0..360.</summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3(Mathf.Repeat(euler.x, 360f), Mathf.Repeat(euler.y, 360f), Mathf.Repeat(euler.z, 360f)); }
			set { euler = value; }
		}
		public Quaternion localRotation { get { return Quaternion.Euler(eulerAngles); } set { euler = value.eulerAngles; } }
		/// <summary>
		/// World rotation is the local one: a parent's rotation is not added, unlike Unity.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>Inactive children included; "a/b" walks down the path.</summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(t => t.alive && t.gameObject.name == part);
				if (current == null) return null;
			}
			return current;
		}
		public IEnumerator GetEnumerator() { return children.Where(t => t.alive).ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
