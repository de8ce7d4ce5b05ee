// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform. Written from the game's callers and Unity's documented behaviour; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		internal bool destroyQueued;

		public virtual string name { get; set; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && IsNull(this));
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>Destroyed at the end of the frame, as in Unity.</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }
		public static void DestroyObject(Object obj) => Destroy(obj);
		public static void DontDestroyOnLoad(Object obj) { Engine.Keep(obj); }

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original);
		public static Object Instantiate(Object original) => Engine.Instantiate(original);

		public static Object FindObjectOfType(Type t) => Engine.LiveComponents(t).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type t) => Engine.LiveComponents(t).ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		string objName;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			objName = name;
			AddInternal(new Transform());
			Engine.Register(this);
		}
		/// <summary>Loader use: builds an object that is not yet in the scene.</summary>
		internal GameObject(string name, bool asset)
		{
			objName = name;
			isAsset = asset;
			AddInternal(new Transform());
		}

		public override string name { get => objName; set => objName = value; }
		public string tag { get; set; } = "Untagged";
		public Transform transform => (Transform)components[0];
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal Component AddInternal(Component c)
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		public void SetActive(bool value)
		{
			activeSelfValue = value;
			// Activating only runs Awake on components that have not yet had it, and deactivating
			// only clears the flag; Unity also sends OnEnable and OnDisable.
			if (value && !isAsset && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			AddInternal(c);
			Engine.RegisterComponent(c);
			if (!isAsset && activeInHierarchy) Engine.Activate(this);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
		/// <summary>By class name; a base class name finds its subclasses too.</summary>
		public Component GetComponent(string typeName)
		{
			foreach (var c in components)
				for (var t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == typeName) return c;
			return null;
		}
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public bool CompareTag(string t) => tag == t;

		public void SendMessage(string method, object value = null) => Engine.SendMessage(this, method, value);

		/// <summary>Active objects only; "A/B" finds B under A.</summary>
		public static GameObject Find(string name) => Engine.Find(name);
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public bool CompareTag(string t) => go.CompareTag(t);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>
		/// Setting enabled only changes the flag; on an active object Unity also calls OnEnable or
		/// OnDisable.
		/// </summary>
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}
	}

	/// <summary>Position and scale only (the game never rotates); world position goes through the
	/// parents' positions and scales.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get => parentT;
			set => SetParent(value, true);
		}
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				position = wp;
			}
			if (p != null && !go.isAsset && go.activeInHierarchy) Engine.Activate(go);
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		public int childCount => children.Count;
		/// <summary>
		/// Looks only among direct children and matches the whole name; Unity's Transform.Find also
		/// follows a path such as "A/B".
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		/// <summary>Iterates over a copy, so a loop may reparent or destroy children.</summary>
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
