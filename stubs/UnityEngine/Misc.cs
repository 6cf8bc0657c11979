// Stand-in for the rest of UnityEngine that the scripts use: time, screen, log, prefs, application,
// yield instructions, attributes, the plain components and the Java bridge (which only logs).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Unlike Unity's clock-driven values, these are plain fields that Engine.Step advances, so
		/// realtimeSinceStartup counts stepped seconds, not wall time.
		/// </summary>
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480; Unity reports the real screen size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public static class Debug
	{
		public static void Log(object message) => System.Console.WriteLine(message);
		public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory for the process only, unlike Unity's PlayerPrefs, which persist between
		/// runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
	}

	public enum RuntimePlatform { WindowsEditor, Android }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum AnimationBlendMode { Blend, Additive }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static string dataPath = System.AppContext.BaseDirectory.TrimEnd('/', '\\');
		// No scene is loaded: the operation only completes over about ten frames.
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation();
			Engine.loads.Add(op);
			return op;
		}
	}

	public class YieldInstruction {}
	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		public bool isDone => progress >= 1;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : System.Attribute {}
	public class ExecuteInEditMode : System.Attribute {}

	public class AnimationState
	{
		public int layer;
		public float weight, speed = 1;
		public AnimationBlendMode blendMode;
		internal bool playing;
	}
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name gets a fresh state here, where Unity returns null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public void Play(string name)
		{
			var played = this[name];
			foreach (var s in states.Values.Where(s => s.layer == played.layer)) s.playing = false;
			played.playing = true;
		}
		public bool IsPlaying(string name) => this[name].playing;
		public void Stop(string name) => this[name].playing = false;
	}

	public class AudioClip : Object {}
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}

	public class Material : Object {}
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer {}
	public class Collider : Component {}

	// An orthographic view through the camera's transform, the screen centre on its axis.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => Engine.objects.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		float PixelsPerUnit => Screen.height / 2f / orthographicSize;
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(v.x * PixelsPerUnit + Screen.width / 2f, v.y * PixelsPerUnit + Screen.height / 2f, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation *
			new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
	}

	// The Java bridge: every call is logged as name.method(args).
	public class AndroidJavaObject
	{
		readonly string name;
		public AndroidJavaObject(string name) { this.name = name; }
		public override string ToString() => name;
		public void CallStatic(string methodName, params object[] args) => Debug.Log(name + "." + methodName + "(" + string.Join(", ", args) + ")");
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(name + "." + fieldName);
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}
	}
}
