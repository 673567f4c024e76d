// Stand-in for the Unity engine's player loop: the part of the host that runs frames, messages,
// Invoke and coroutines. Not Unity's code: a plain loop written from what the game relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class EngineHost
	{
		internal class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public bool endOfFrame; public int frame; public double due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Collider> colliders = new List<Collider>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool beforeEndOfFrame;

		/// <summary>
		/// Each frame here lasts 0.02 s of game time; in Unity a frame's length varies, and only
		/// the fixed timestep defaults to 0.02 s.
		/// </summary>
		public const float FrameTime = 0.02f;
		public static int frameCount { get; private set; }
		public static bool quitRequested;
		public static string[] layerNames = new string[32];

		/// <summary>Every object of the scene, active or not.</summary>
		public static IEnumerable<GameObject> AllObjects { get { return objects.ToArray(); } }

		public static GameObject FindAny(string name)
		{
			foreach (GameObject go in objects) if (go.name == name) return go;
			return null;
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name, as Unity does, on private methods too; false where there is none.</summary>
		public static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = arg == null ? Method(mb.GetType(), name, 0) : null;
			object[] args = null;
			if (m == null)
			{
				m = Method(mb.GetType(), name, 1);
				if (m == null) return false;
				Type p = m.GetParameters()[0].ParameterType;
				args = new object[] { arg == null || p.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p) };
			}
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + mb.GetType().Name + "." + name); }
			return true;
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!Runs(mb)) continue;
				if (!mb.started) { mb.started = true; Call(mb, "Start"); }
				if (message != null) Call(mb, message);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		static void Advance(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + r.owner.GetType().Name); more = false; }
			if (!more) { routines.Remove(r); return; }
			object y = r.body.Current;
			r.endOfFrame = y is WaitForEndOfFrame;
			r.frame = r.endOfFrame && beforeEndOfFrame ? frameCount : frameCount + 1;
			WaitForSeconds w = y as WaitForSeconds;
			r.due = w != null ? Time.time + w.seconds : 0;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.endOfFrame == endOfFrame && frameCount >= r.frame && Time.time >= r.due - 1e-6) Advance(r);
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.due - 1e-6) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		/// <summary>
		/// One frame of 0.02 s game time, times Time.timeScale. The host's input events (button
		/// presses, OnMouseDown and OnMouseUp) run after the physics step and before Update.
		/// </summary>
		public static void Frame(Action inputEvents = null)
		{
			frameCount++;
			beforeEndOfFrame = true;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Broadcast(null);
			if (Time.timeScale > 0)
			{
				// Here FixedUpdate and one physics step over the whole frame time run exactly once
				// a frame, whereas Unity runs FixedUpdate on its own fixed timestep, zero or more
				// times per frame.
				Broadcast("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			if (inputEvents != null) inputEvents();
			Broadcast("Update");
			RunInvokes();
			RunRoutines(false);
			Broadcast("LateUpdate");
			beforeEndOfFrame = false;
			RunRoutines(true);
		}

		/// <summary>Loads the level again: every object but those kept on load goes, then the scene is built anew.</summary>
		public static void LoadLevel(Action build)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.keptOnLoad && go.transform.parent == null) go.DestroyTree();
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
			build();
		}

		/// <summary>A fresh engine: no objects, time 0, no input, no ignored layer pairs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.keptOnLoad = false;
			LoadLevel(() => { });
			Time.now = 0;
			Time.timeScale = 1;
			frameCount = 0;
			quitRequested = false;
			Input.Clear();
			Input.acceleration = Vector3.zero;
			Physics.Clear();
		}
	}
}
