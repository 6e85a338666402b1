// Stand-in for the Unity engine: Input holds what the host or a test presses for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<int> s_MouseDown = new HashSet<int>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return s_Touches; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }
		public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out var v) ? v : 0f; }

		// not Unity API: what the host or a test presses, held for one frame
		public static void PressKey(KeyCode key) { s_Keys.Add(key); }
		public static void PressMouse(int button, Vector3 position) { s_MouseDown.Add(button); mousePosition = position; }
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		internal static void EndFrame() { s_Keys.Clear(); s_MouseDown.Clear(); s_Axes.Clear(); s_Touches = new Touch[0]; }
		internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
	}
}
