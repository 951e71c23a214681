// Stand-in for the Unity engine's host part: the frame loop that sends the scripts their messages,
// coroutines in game time, keyboard and mouse input, and the immediate-mode GUI with its events.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		// GUI events waiting for the next frame, and the texts drawn by its repaint.
		public static List<Event> events = new List<Event>();
		public static List<string> screen = new List<string>();
		static List<(IEnumerator routine, float until)> routines = new List<(IEnumerator, float)>();

		public static void Reset()
		{
			objects.Clear();
			events.Clear();
			routines.Clear();
			Input.held.Clear();
			Input.before.Clear();
			Time.time = 0;
		}

		// Calls a message method by name, private ones too, where the component has it.
		internal static void Call(Component c, string method, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
		}

		static void Send(string method)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, method);
		}

		static MonoBehaviour[] Behaviours() { return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray(); }

		// Runs a coroutine up to its next yield, and keeps it until the game time it waits for.
		internal static void Step(IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add((routine, Time.time + (wait == null ? 0 : wait.seconds)));
		}

		// A frame runs one physics tick (FixedUpdate), or none when the frame rate outruns physics.
		public static void Frame(bool physicsTick = true)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			if (physicsTick) Send("FixedUpdate");
			Send("Update");
			foreach (var r in routines.ToArray().Where(r => r.until <= Time.time))
			{
				routines.Remove(r);
				Step(r.routine);
			}
			Send("LateUpdate");
			foreach (Event e in events.ToArray())
			{
				Event.current = e;
				Send("OnGUI");
			}
			events.Clear();
			screen.Clear();
			Event.current = new Event();
			Send("OnGUI");
			Input.before = new HashSet<string>(Input.held);
			Time.time += Time.deltaTime;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Quit() { Send("OnApplicationQuit"); }
	}

	public class Time
	{
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public enum KeyCode { JoystickButton0, JoystickButton1 }

	// Keys are held by Unity's names ("space", "left ctrl", "mouse 0", ...); down and up are the
	// changes since the last frame.
	public class Input
	{
		public static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> before = new HashSet<string>();

		public static bool GetKey(string name) { return held.Contains(name); }

		public static bool GetKey(KeyCode key) { return GetKey("joystick button " + (int)key); }

		public static bool GetKeyDown(string name) { return held.Contains(name) && !before.Contains(name); }

		public static bool GetKeyUp(string name) { return !held.Contains(name) && before.Contains(name); }

		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }

		// Keyboard axes only: the mouse does not move here.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Vertical") return (GetKey("up") ? 1 : 0) - (GetKey("down") ? 1 : 0);
			if (axisName == "Horizontal") return (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0);
			return 0;
		}
	}

	public class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public enum EventType { mouseDown, keyDown, Repaint, Used }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public char character;
		public Vector2 mousePosition;

		public void Use() { type = EventType.Used; }
	}

	public class GUISkin { }

	public class GUI
	{
		public static GUISkin skin;
		public static int depth;
		internal static string nextControlName, keyboardFocus;

		public delegate void WindowFunction(int id);

		internal static void Draw(string text)
		{
			if (Event.current.type == EventType.Repaint) Engine.screen.Add(text);
		}

		public static bool Button(Rect position, string text)
		{
			Draw(text);
			if (Event.current.type != EventType.mouseDown || !position.Contains(Event.current.mousePosition)) return false;
			Event.current.Use();
			return true;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string title)
		{
			func(id);
			return clientRect;
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusControl(string name) { keyboardFocus = name; }

		public static void DragWindow() { }
	}

	public class GUILayout
	{
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }

		public static void EndScrollView() { }

		public static void BeginHorizontal() { }

		public static void EndHorizontal() { }

		public static void FlexibleSpace() { }

		public static void Space(float pixels) { }

		public static void Label(string text) { GUI.Draw(text); }

		// Takes the typed character when the field, named by SetNextControlName, has the focus.
		public static string TextField(string text)
		{
			Event e = Event.current;
			if (e.type == EventType.keyDown && GUI.keyboardFocus == GUI.nextControlName)
			{
				text += e.character;
				e.Use();
			}
			GUI.Draw(text);
			return text;
		}
	}
}
