// Stand-in for the Unity engine (not the engine itself): immediate-mode GUI driven by the host. Each
// frame's controls are recorded; a queued click reaches the first enabled control that holds it;
// typed text goes to the focused text field.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public Font font;
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class TextEditor { }

	public static class GUIUtility
	{
		public static int keyboardControl;
		public static object GetStateObject(Type type, int controlID) { return Activator.CreateInstance(type); }
	}

	/// <summary>One control drawn in a frame, as the host sees it.</summary>
	public sealed class GuiControl
	{
		public string kind, text, texture, controlName;
		public Rect rect;
		public bool enabled;

		public override string ToString()
		{
			return kind + " " + (texture ?? "\"" + text + "\"") + (controlName == null ? "" : " [" + controlName + "]") + (enabled ? "" : " (disabled)");
		}
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>The controls of the last frame drawn.</summary>
		public static List<GuiControl> drawn = new List<GuiControl>();
		private static List<GuiControl> drawing = new List<GuiControl>();
		private static Vector2? click, clickNow;
		private static string focused, nextName;
		/// <summary>Text typed for the next frame's focused field ('\b' erases a character).</summary>
		public static string typed = string.Empty;

		/// <summary>Queues a click at a GUI point (y down from the top) for the next frame.</summary>
		public static void QueueClick(Vector2 point) { click = point; }

		internal static void Reset()
		{
			drawn = new List<GuiControl>();
			drawing = new List<GuiControl>();
			click = clickNow = null;
			focused = nextName = null;
			typed = string.Empty;
			enabled = true;
		}

		internal static void BeginFrame()
		{
			drawing = new List<GuiControl>();
			clickNow = click;
			click = null;
		}

		internal static void EndFrame()
		{
			if (clickNow != null) focused = null;
			drawn = drawing;
			typed = string.Empty;
			enabled = true;
		}

		private static GuiControl Add(string kind, Rect rect, string text, Texture image)
		{
			var c = new GuiControl { kind = kind, rect = rect, text = text, texture = image?.name, controlName = nextName, enabled = enabled };
			nextName = null;
			drawing.Add(c);
			return c;
		}

		private static bool Clicked(GuiControl c)
		{
			if (!c.enabled || clickNow == null || !c.rect.Contains(clickNow.Value)) return false;
			clickNow = null;
			return true;
		}

		private static string Id(GuiControl c) { return c.controlName ?? c.kind + "#" + drawing.IndexOf(c); }

		public static void SetNextControlName(string name) { nextName = name; }

		public static string GetNameOfFocusedControl()
		{
			return focused != null && !focused.Contains("#") ? focused : string.Empty;
		}

		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(Add("Button", position, null, image)); }
		public static bool Button(Rect position, Texture image) { return Button(position, image, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Add("Button", position, text, null)); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		public static void Box(Rect position, Texture image, GUIStyle style) { Add("Box", position, null, image); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Add("Texture", position, null, image); }

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Field("TextArea", position, text, maxLength); }

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return Field("PasswordField", position, password, maxLength);
		}

		private static string Field(string kind, Rect position, string text, int maxLength)
		{
			GuiControl c = Add(kind, position, text, null);
			if (Clicked(c)) focused = Id(c);
			if (c.enabled && focused == Id(c))
				foreach (char k in typed) text = k != '\b' ? text + k : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			if (text.Length > maxLength) text = text.Substring(0, maxLength);
			c.text = text;
			return text;
		}
	}
}
