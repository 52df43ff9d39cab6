// Stand-in for the Unity engine: the members the game's scripts call, a scene of live objects
// and a small player loop (PlayerLoop) with which the example and the tests play the host's part.
// Nothing is drawn: a renderer is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

		/// <summary>
		/// Destruction takes effect at once here: the object reads as false and a component leaves
		/// its object's list immediately, unlike Unity, which waits until the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				foreach (Component component in gameObject.components) component.destroyed = true;
				PlayerLoop.scene.Remove(gameObject);
			}
			else if (obj is Component component) component.gameObject.components.Remove(component);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform.gameObject = this;
			PlayerLoop.scene.Add(this);
		}

		public static GameObject Find(string name) => PlayerLoop.scene.FirstOrDefault(o => o.name == name);

		/// <summary>
		/// Awake waits here for the next PlayerLoop.Frame, unlike Unity, which calls Awake within
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			PlayerLoop.components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the method of that name on every component that has one, as Unity does.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = PlayerLoop.FindMethod(component, methodName);
				if (method == null) continue;
				received = true;
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal bool awoken, started;

		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
	}

	public class Camera : Behaviour { }

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUISkin : Object { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditModeAttribute : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public static readonly Vector2 zero = new Vector2(0, 0);

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public static class GUI
	{
		public static GUISkin skin;

		public static bool Button(Rect position, Texture image) => Clicked(position);

		public static bool Button(Rect position, string text) => Clicked(position);

		// GUI coordinates put y at the top of the screen; the mouse's are from the bottom.
		static bool Clicked(Rect position) =>
			Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets mousePosition, mouseHeld and touches before each frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly bool[] mouseHeld = new bool[3];
		internal static readonly bool[] mouseHeldLast = new bool[3];
		public static Touch[] touches = new Touch[0];

		public static int touchCount => touches.Length;
		public static bool GetMouseButtonDown(int button) => mouseHeld[button] && !mouseHeldLast[button];
		public static bool GetMouseButton(int button) => mouseHeld[button];
		public static bool GetMouseButtonUp(int button) => !mouseHeld[button] && mouseHeldLast[button];
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;

		/// <summary>
		/// The new size applies at once, unlike Unity, which applies it at the end of the frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static bool isEditor;
		public static bool isPlaying = true;
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "persistentDataPath")).FullName;
		public static string loadedLevelName = string.Empty;
		public static readonly List<string> openedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.WriteLine("OpenURL " + url);
		}

		/// <summary>
		/// Writes an empty file, unlike Unity, which saves a PNG of the rendered screen.
		/// </summary>
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
	}

	public static class Debug
	{
		public static bool isDebugBuild;

		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class SystemInfo
	{
		public static string deviceModel => Read("/sys/class/dmi/id/product_name");
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static string deviceUniqueIdentifier => Read("/etc/machine-id");

		static string Read(string path) => File.Exists(path) ? File.ReadAllText(path).Trim() : Environment.MachineName;
	}

	public static class WWW
	{
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60;
		public static int frameCount;
	}

	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}

	/// <summary>
	/// The host's part: Frame runs one frame (Awake, then Start, for components not yet started,
	/// then Update and OnGUI, in the order the components were added); Quit sends
	/// OnApplicationQuit to every component and empties the scene. Outside play mode only
	/// components marked ExecuteInEditMode run.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Action> later = new List<Action>();

		/// <summary>Runs the action at the start of the next frame, as answers reach the game thread.</summary>
		internal static void Later(Action action) => later.Add(action);

		public static void Frame()
		{
			Time.frameCount++;
			Action[] answers = later.ToArray();
			later.Clear();
			foreach (Action answer in answers) answer();
			Component[] live = components.ToArray();
			foreach (Component c in live) if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			foreach (Component c in live) if (!c.started) { c.started = true; Call(c, "Start"); }
			foreach (Component c in live) Call(c, "Update");
			foreach (Component c in live) Call(c, "OnGUI");
			Array.Copy(Input.mouseHeld, Input.mouseHeldLast, 3);
			components.RemoveAll(c => c.destroyed);
		}

		public static void Quit()
		{
			foreach (Component c in components.ToArray()) Call(c, "OnApplicationQuit");
			foreach (GameObject gameObject in scene.ToArray()) Object.Destroy(gameObject);
			components.Clear();
			later.Clear();
		}

		static void Call(Component c, string methodName)
		{
			if (c.destroyed || !Application.isPlaying && !c.GetType().IsDefined(typeof(ExecuteInEditModeAttribute), true)) return;
			FindMethod(c, methodName)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>The first declaration of the name, from the component's own class up through its bases.</summary>
		internal static MethodInfo FindMethod(Component c, string methodName)
		{
			for (Type type = c.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) return method;
			}
			return null;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
