// Stand-in for the rest of the Unity engine that the game calls: time, input, screen, logging,
// saved preferences, and parts (camera, audio, renderer, text) that only keep their values.
// No renderer and no sound device: written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Escape }
	public enum TouchPhase { Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	/// <summary>Set by the host before each frame.</summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static string inputString = "";
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		internal static void Clear() { inputString = ""; touches = new Touch[0]; keysDown.Clear(); }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// This is always 0, whatever scene runs, unlike Unity, which gives the index of the loaded
		/// level.
		/// </summary>
		public static int loadedLevel { get { return 0; } }
		public static void Quit() { EngineHost.quitRequested = true; }
	}

	public static class Debug
	{
		public static TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine(message); }
		public static void LogError(object message) { output.WriteLine("Error: " + message); }
	}

	public static class Gizmos
	{
		/// <summary>
		/// Only writes a log line and draws nothing, unlike Unity, which draws the cube in the
		/// scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { Debug.Log("Gizmo: wire cube at " + center + " size " + size); }
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(EngineHost.layerNames, layerName); }
		public static string LayerToName(int layer) { return EngineHost.layerNames[layer] ?? ""; }
	}

	/// <summary>Int and string values, kept in PlayerPrefs.txt in the working directory.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (System.IO.File.Exists(File))
				foreach (string line in System.IO.File.ReadAllLines(File))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string v = p[2].Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
					values[p[0]] = p[1] == "i" ? (object)int.Parse(v) : v;
				}
			return values;
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var kv in values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value.ToString().Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"));
			// The file is written on each Set and Delete call, unlike Unity, which keeps changes
			// in memory until Save or quit and stores them in the platform's own storage.
			System.IO.File.WriteAllLines(File, lines);
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key) { object v; return Values().TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static string GetString(string key) { object v; return Values().TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
		public static void SetString(string key, string value) { Values()[key] = value; Save(); }
		public static void DeleteKey(string key) { Values().Remove(key); Save(); }
		public static void DeleteAll() { values = new Dictionary<string, object>(); Save(); }
	}

	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Mesh : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshFilter : Component { public Mesh mesh; }
	public class TextMesh : Component { public string text = ""; }
	public class ParticleSystem : Component { public float playbackSpeed = 1f; }
	public class Animator : Behaviour { }
	public class Light : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets the flag, and isPlaying stays true until Pause or Stop, unlike Unity,
		/// where it turns false when the clip ends; no sound is made.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Plays nothing in this stub, unlike Unity, which creates a temporary source at the point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}

		/// <summary>The enabled cameras of active objects.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in EngineHost.objects)
					if (go.activeInHierarchy && go.camera != null && go.camera.enabled) cameras.Add(go.camera);
				return cameras.ToArray();
			}
		}

		/// <summary>From the camera through the screen point, for the field of view and the screen's size.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 dir = new Vector3((2f * position.x / Screen.width - 1f) * tan * aspect, (2f * position.y / Screen.height - 1f) * tan, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}
}
