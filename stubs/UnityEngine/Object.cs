// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain replacement written from the game's calls, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>Clones a GameObject with its children and components.</summary>
		public static Object Instantiate(Object original)
		{
			// Any original that is not a GameObject, such as a component, throws
			// InvalidCastException here, unlike Unity, which clones the component's object and
			// returns the matching component.
			GameObject go = (GameObject)original;
			GameObject copy = go.CloneTree(null);
			copy.name = go.name + "(Clone)";
			return copy;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Deactivating calls no OnDisable in this stub, unlike Unity, where each enabled script
		/// gets OnDisable when its object leaves the active hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Enabled();
		}
		/// <summary>OnEnable for each enabled script that has just become active in the hierarchy.</summary>
		void Enabled()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabled && !mb.destroyed) EngineHost.Call(mb, "OnEnable");
			}
			foreach (Transform child in transform.children.ToArray()) if (child.gameObject.active) child.gameObject.Enabled();
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}
		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Collider) EngineHost.colliders.Add((Collider)c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				EngineHost.behaviours.Add(mb);
				// Awake runs at once even when the object is inactive, unlike Unity, which waits
				// until the object first becomes active.
				EngineHost.Call(mb, "Awake");
			}
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T) found.Add(c as T);
			return found.ToArray();
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			// Names are compared whole, so a path such as "a/b" finds nothing, unlike Unity, which
			// follows the path through the hierarchy.
			foreach (GameObject go in EngineHost.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in EngineHost.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (activeInHierarchy && !SendMessageQuiet(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		internal bool SendMessageQuiet(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && EngineHost.Call(mb, methodName, value)) received = true;
			}
			return received;
		}

		internal GameObject CloneTree(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			copy.active = active;
			Transform t = copy.transform;
			t.parentRef = parent;
			if (parent != null) parent.children.Add(t);
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			foreach (Component c in components)
				if (!(c is Transform)) copy.Attach(c.Copy());
			foreach (Transform child in transform.children) child.gameObject.CloneTree(t);
			return copy;
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			transform.parent = null;
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			EngineHost.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		/// <summary>
		/// This is a shallow copy, so reference fields still point to the original's objects;
		/// Unity's Instantiate redirects references inside the cloned hierarchy to the new copies.
		/// </summary>
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component Copy()
		{
			MonoBehaviour mb = (MonoBehaviour)base.Copy();
			mb.started = false;
			return mb;
		}

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
		public void StopAllCoroutines() { EngineHost.routines.RemoveAll(r => r.owner == (object)this); }
	}

	public class Transform : Component
	{
		internal Transform parentRef;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 lossyScale { get { return parentRef == null ? ls : Vector3.Scale(parentRef.lossyScale, ls); } }

		public Vector3 position
		{
			get { return parentRef == null ? lp : parentRef.TransformPoint(lp); }
			set { lp = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRef == null ? lr : parentRef.rotation * lr; }
			set { lr = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Scale(Inverse(lossyScale), Quaternion.Inverse(rotation) * (p - position)); }
		static Vector3 Inverse(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentRef; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentRef != null) parentRef.children.Remove(this);
				parentRef = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				ls = value == null ? s : Vector3.Scale(s, Inverse(value.lossyScale));
			}
		}
		public Transform root { get { return parentRef == null ? this : parentRef.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }
	}
}
