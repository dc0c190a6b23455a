// Stand-in for the Unity engine (not the engine itself): time, input, screen and device, all set by
// the host for each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float time { get { return Engine.now; } }
	}

	public enum KeyCode { None, Return, Escape }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public int tapCount;
	}

	/// <summary>What the host sets for the next frame: keys pressed and released, touches, the mouse.
	/// Keys and button edges last one frame; held buttons and touches stay until the host changes them.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool mouseHeld, mouseDown, mouseUp;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index)
		{
			if (index >= touches.Count) throw new ArgumentException("Index out of bounds.");
			return touches[index];
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			mouseDown = mouseUp = false;
		}

		internal static void Clear()
		{
			EndFrame();
			touches.Clear();
			mouseHeld = false;
			mousePosition = new Vector3();
		}
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static float dpi = 320;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Android phone";
	}

	public enum iPhoneScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class iPhoneSettings
	{
		public static iPhoneScreenOrientation screenOrientation;
	}
}
