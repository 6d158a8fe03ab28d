// Stand-in for Unity's Input and immediate-mode GUI: not Unity, written from what this game's
// scripts call. The host sets the input between frames; GUI.drawn records the last frame's drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0 }

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0); }

		// For the host: a key pressed is down for the next frame, a key released up for the next frame.
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetKey(KeyCode key, bool isPressed)
		{
			if (isPressed ? held.Add(key) : held.Remove(key)) (isPressed ? pressed : released).Add(key);
		}

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			up.Clear();
			up.UnionWith(released);
			pressed.Clear();
			released.Clear();
		}
		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			pressed.Clear();
			released.Clear();
			BeginFrame();
			mousePosition = Vector3.zero;
		}
	}

	public enum EventType { MouseDown, MouseUp, Repaint = 7, Layout = 8 }

	public class Event
	{
		public EventType type;
		// OnGUI runs once a frame, as the repaint.
		public static Event current = new Event { type = EventType.Repaint };
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public static readonly List<string> drawn = new List<string>();

		// GUI rects count y from the top, the mouse from the bottom.
		static bool MouseIn(Rect position) { return position.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0)); }
		// True in the frame mouse button 0 is released inside.
		public static bool Button(Rect position, string text, GUIStyle style) { return Input.GetMouseButtonUp(0) && MouseIn(position); }
		// True every frame mouse button 0 is held inside.
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Input.GetMouseButton(0) && MouseIn(position); }
		public static void DrawTexture(Rect position, Texture image) { if (image) drawn.Add("DrawTexture " + image + " " + position); }
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("Label \"" + text + "\" " + position); }
	}
}
