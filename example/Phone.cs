// The host's part: the phone (its storage folder and the app package), the first scene, the
// user's input and the AR tracker, on top of the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Phone
	{
		/// <summary>Starts the app on a phone kept in this folder: storage/ and app.apk, made from
		/// package/ the first time.</summary>
		public static void Start(string folder)
		{
			Directory.CreateDirectory(folder);
			string apk = Path.Combine(folder, "app.apk");
			if (!File.Exists(apk)) ZipFile.CreateFromDirectory(Path.Combine(AppContext.BaseDirectory, "package"), apk);
			Engine.Init(Path.Combine(folder, "storage"), apk);
			Scenes.Register();
			Engine.LoadLevel("loading");
		}

		/// <summary>The AR tracker finds a target: its name in "TFTF", "RunOnce" cleared.</summary>
		public static void Found(string target)
		{
			PlayerPrefs.SetString("TFTF", target);
			PlayerPrefs.DeleteKey("RunOnce");
		}

		public static void Lost() { PlayerPrefs.DeleteKey("TFTF"); }

		/// <summary>The library tiles on screen (in an active view), by their shown names.</summary>
		public static IEnumerable<Transform> Tiles()
		{
			foreach (SwipeSwipe view in new[] { Menu.publicView, Menu.privateView, Menu.deviceView })
				if (view && view.gameObject.activeInHierarchy)
					foreach (Transform t in view.objs)
						if (t && t.gameObject.activeInHierarchy) yield return t;
		}

		public static string Shown(Transform tile) { return tile.GetComponentInChildren<TextMesh>().text.Replace("\n", " "); }

		/// <summary>An object by name, or a tile by its shown name; "Name/child" for one of its parts.</summary>
		public static GameObject Find(string what)
		{
			string[] parts = what.Split('/');
			Transform tile = Tiles().FirstOrDefault(t => Shown(t) == parts[0]);
			GameObject g = tile ? tile.gameObject : GameObject.Find(parts[0]);
			if (g && parts.Length > 1) g = Child(g.transform, parts[1]);
			return g;
		}

		private static GameObject Child(Transform t, string name)
		{
			foreach (Transform c in t)
			{
				if (c.name == name) return c.gameObject;
				GameObject found = Child(c, name);
				if (found) return found;
			}
			return null;
		}

		public static bool Tap(string what)
		{
			GameObject g = Find(what);
			if (!g) return false;
			Engine.Tap(g);
			return true;
		}

		/// <summary>Clicks the control of the last frame shown with this text, picture or name, and
		/// lets the next frame show what it did.</summary>
		public static bool Click(string what)
		{
			GuiControl c = GUI.drawn.LastOrDefault(d => d.text == what || d.texture == what || d.controlName == what);
			if (c == null) return false;
			GUI.QueueClick(c.rect.center);
			Engine.Step(2);
			return true;
		}

		public static void Type(string text)
		{
			GUI.typed = text;
			Engine.Step();
		}

		/// <summary>Presses and releases a key (Escape is the phone's Back key).</summary>
		public static void Key(KeyCode key)
		{
			Input.keysDown.Add(key);
			Engine.Step();
			Input.keysUp.Add(key);
			Engine.Step();
		}

		/// <summary>A finger drag across most of the screen's width, then lifted.</summary>
		public static void Swipe(bool toLeft)
		{
			float from = toLeft ? 0.9f : 0.05f, to = toLeft ? 0.05f : 0.9f;
			Input.mouseHeld = Input.mouseDown = true;
			for (int i = 0; i <= 4; i++)
			{
				Input.mousePosition = new Vector3(Screen.width * (from + (to - from) * i / 4), Screen.height / 2f, 0);
				Engine.Step();
			}
			Input.mouseHeld = false;
			Input.mouseUp = true;
			Engine.Step();
		}

		/// <summary>What is on screen: the level, the texts shown, the tiles and the drawn controls.</summary>
		public static IEnumerable<string> Show()
		{
			yield return "level: " + Application.loadedLevelName;
			if (Menu.cam) yield return "camera: " + (Menu.cam.enabled ? "menu" : Menu.camAR.enabled ? "AR" : "none");
			List<Transform> tiles = Tiles().ToList();
			foreach (GameObject g in Engine.Objects())
				if (g.activeInHierarchy && g.GetComponent<TextMesh>() is TextMesh t && t.text.Length > 0 && !tiles.Contains(t.transform.parent))
					yield return "text " + t.name + ": " + t.text.Replace("\n", " ");
			if (Menu.downloads && Menu.downloads.gameObject.activeInHierarchy) yield return "download bar: " + (int)(Menu.downloads.FGBar.localScale.x * 100) + " %";
			foreach (Transform t in tiles)
			{
				GameObject dl = Child(t, "DL"); // lifted out of the tile while it downloads
				yield return "tile: " + Shown(t) + (!dl ? " (downloading)" : dl.GetComponent<Renderer>().enabled ? " (downloaded)" : "");
			}
			foreach (GuiControl c in GUI.drawn) yield return "gui: " + c;
		}
	}
}
