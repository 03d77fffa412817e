// Stand-in for Unity's engine services (Time, Input, Screen, Application, Resources, Debug, GUI)
// and, outside Unity's own API, the host side: Host runs frames as the engine would, and the
// input, screen size and platform are plain fields that the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Num = System.Numerics;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public static class Time
	{
		public static float time, deltaTime = Host.step, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		// Host side: a mouse press in this frame; cleared when the frame ends.
		public static bool mouseButtonDown;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		// The level loads when the frame ends: every object not kept by DontDestroyOnLoad is dropped.
		public static void LoadLevel(int index) => Host.pendingLevel = index;
	}

	public static class Resources
	{
		// The art is missing: a blank placeholder prefab named path.
		public static Object Load(string path) => new GameObject(path) { activeSelf = false };
	}

	public static class Debug
	{
		public static readonly List<string> log = new List<string>();
		public static void Log(object message) { log.Add(message?.ToString()); Console.WriteLine(message); }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static Vector2 group;
		// What OnGUI drew this frame, with the matrix it was drawn under.
		public static readonly List<(Texture texture, Rect rect, Matrix4x4 matrix)> drawn = new List<(Texture, Rect, Matrix4x4)>();

		// GUI y runs down from the top of the screen, mouse y up from the bottom.
		public static bool Button(Rect position, string text) =>
			Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		public static void BeginGroup(Rect position) => group = new Vector2(position.x, position.y);
		public static void EndGroup() => group = Vector2.zero;
		public static void DrawTexture(Rect position, Texture image) => drawn.Add((image, new Rect(position.x + group.x, position.y + group.y, position.width, position.height), matrix));
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			var p = new Num.Vector3(pivot.x, pivot.y, 0);
			GUI.matrix = new Matrix4x4 { m = GUI.matrix.m * Num.Matrix4x4.CreateTranslation(-p) * Num.Matrix4x4.CreateRotationZ(angle * Mathf.Deg2Rad) * Num.Matrix4x4.CreateTranslation(p) };
		}
	}

	// Host side: runs frames. A frame calls Start once on each new enabled script (a Start that
	// returns IEnumerator runs as a coroutine), then FixedUpdate, Update, the coroutines,
	// LateUpdate and OnGUI; then a pending level loads and time moves on by step * timeScale.
	public static class Host
	{
		public const float step = 1f / 64;
		internal static int? pendingLevel;
		static int frameCount;
		static readonly List<Routine> routines = new List<Routine>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
			public int frame;
		}

		public static void Reset()
		{
			foreach (var g in GameObject.scene) g.destroyed = true;
			GameObject.scene.Clear();
			routines.Clear();
			pendingLevel = null;
			Application.loadedLevel = 0;
			Application.platform = RuntimePlatform.WindowsPlayer;
			(Time.time, Time.timeScale, Time.deltaTime) = (0, 1, step);
			(Screen.width, Screen.height) = (1024, 768);
			(Input.touches, Input.mousePosition, Input.mouseButtonDown) = (new Touch[0], Vector3.zero, false);
			Input.axes.Clear();
			GUI.matrix = Matrix4x4.identity;
			GUI.drawn.Clear();
			Debug.log.Clear();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void Seconds(float seconds) => Frames((int)Math.Ceiling(seconds / step));

		public static void Frame()
		{
			Time.deltaTime = step * Time.timeScale;
			foreach (var s in Live().Where(s => !s.started))
			{
				s.started = true;
				if (Call(s, "Start") is IEnumerator routine) StartCoroutine(s, routine);
			}
			var scripts = Live();
			Call(scripts, "FixedUpdate");
			Call(scripts, "Update");
			foreach (var r in routines.ToList())
				if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy || (r.frame < frameCount && Time.time >= r.resumeAt && !Advance(r)))
					routines.Remove(r);
			Call(scripts, "LateUpdate");
			GUI.drawn.Clear();
			Call(scripts, "OnGUI");
			Input.mouseButtonDown = false;
			if (pendingLevel is int level)
			{
				foreach (var g in GameObject.scene.Where(g => !g.transform.root.gameObject.kept).ToList()) Object.Destroy(g);
				(pendingLevel, Application.loadedLevel) = (null, level);
			}
			Time.time += Time.deltaTime;
			frameCount++;
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Call(c, "Awake");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

		// Runs a coroutine to its next yield: WaitForSeconds waits in scaled time, anything else a frame.
		static bool Advance(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			r.resumeAt = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
			r.frame = frameCount;
			return true;
		}

		static List<MonoBehaviour> Live() =>
			GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled).ToList();

		static void Call(List<MonoBehaviour> scripts, string method)
		{
			foreach (var s in scripts)
				if (s.enabled && !s.gameObject.destroyed && s.gameObject.activeInHierarchy) Call(s, method);
		}

		static object Call(Component c, string method)
		{
			try
			{
				return c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)?.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Throw(e.InnerException);
				throw;
			}
		}
	}
}
