// Unity stand-in: UnityEngine.GameObject (components, activation with Awake/OnEnable/OnDisable, Find, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_DontDestroyOnLoad;
		[NonSerialized] internal bool m_DestroyPending;
		int m_Layer;
		string m_Tag = "Untagged";
		bool m_IsStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			m_Name = name;
			m_Components.Add(new Transform { m_GameObject = this });
			EngineLoop.Register(this);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool noTransform)
		{
			m_Name = name;
			EngineLoop.Register(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any integer is stored as the layer here, while Unity accepts only 0 to 31 and logs an
		/// error for other values.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		/// <summary>
		/// Any string is stored as the tag here, while Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool isStatic { get { return m_IsStatic; } set { m_IsStatic = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		[Obsolete("use activeSelf")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool parentActive = transform.m_Parent == null || transform.m_Parent.m_GameObject.activeInHierarchy;
			if (!value && parentActive) EngineLoop.Deactivate(this);
			m_ActiveSelf = value;
			if (value && parentActive) EngineLoop.Activate(this);
		}
		[Obsolete("use SetActive")]
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>(true)) t.m_GameObject.SetActive(state);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed) return null;
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == transform.GetType()) return transform;
				Transform old = transform;
				Transform nt = (Transform)Activator.CreateInstance(componentType, true);
				nt.m_GameObject = this;
				nt.TakeOver(old);
				m_Components[0] = nt;
				old.m_Destroyed = true;
				return nt;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			Cloner.FillNulls(c, 0);
			m_Components.Add(c);
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)a;
				foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			}
			EngineLoop.ComponentAdded(c);
			return c;
		}

		internal static bool Matches(Component c, Type type) { return !c.m_Destroyed && type.IsInstanceOfType(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (Matches(c, type)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return ToArray<T>(ListComponents(typeof(T))); }
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in ListComponents(typeof(T))) results.Add((T)(object)c);
		}
		public Component[] GetComponents(Type type) { return ListComponents(type).ToArray(); }
		List<Component> ListComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in m_Components) if (Matches(c, type)) r.Add(c);
			return r;
		}
		static T[] ToArray<T>(List<Component> list)
		{
			T[] r = new T[list.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)(object)list[i];
			return r;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(type, includeInactive, r, true);
			return r.Count > 0 ? r[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, r, false);
			return ToArray<T>(r);
		}
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(type, includeInactive, r, false);
			return r.ToArray();
		}
		// depth first, the object itself first
		internal bool CollectInChildren(Type type, bool includeInactive, List<Component> r, bool firstOnly)
		{
			if (m_Destroyed || (!includeInactive && !m_ActiveSelf)) return false;
			if (!includeInactive && !activeInHierarchy) return false;
			foreach (Component c in m_Components)
				if (Matches(c, type)) { r.Add(c); if (firstOnly) return true; }
			foreach (Transform child in transform.m_Children.ToArray())
				if (child.m_GameObject.CollectInChildren(type, includeInactive, r, firstOnly) && firstOnly) return true;
			return false;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<Component> r = new List<Component>();
			for (Transform t = transform; t != null; t = t.m_Parent)
				if (includeInactive || t.m_GameObject.activeInHierarchy) r.AddRange(t.m_GameObject.ListComponents(typeof(T)));
			return ToArray<T>(r);
		}

		// ---- find ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool absolute = name.StartsWith("/");
				string path = absolute ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in EngineLoop.AllObjects())
				{
					if (absolute && go.transform.m_Parent != null) continue;
					if (go.m_Name != first || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.AllObjects())
				if (go.m_Name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.AllObjects())
				if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in EngineLoop.AllObjects())
				if (go.m_Tag == tag && go.activeInHierarchy) r.Add(go);
			return r.ToArray();
		}

		// the primitive's components; its mesh is art, not made here
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer));
			// Plane and Quad get no collider in this stub, whereas Unity gives both a
			// MeshCollider.
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) go.AddComponent<CapsuleCollider>();
			else if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
			return go;
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.m_Parent)
				if (t.m_GameObject.activeInHierarchy) any |= t.m_GameObject.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) any |= mb.m_GameObject.DeliverTo(mb, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) any |= DeliverTo((MonoBehaviour)c, methodName, value);
			return any;
		}
		bool DeliverTo(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = Messages.Find(mb.GetType(), methodName, value);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			Messages.Invoke(mb, m, args);
			return true;
		}
	}
}
