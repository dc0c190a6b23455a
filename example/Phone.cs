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
			Models.Register();
			Engine.LoadLevel("loading");
		}

		/// <summary>The AR tracker finds a target: its name in "TFTF", "RunOnce" cleared, and "reset"
		/// stored, so the content of a target seen again starts again.</summary>
		public static void Found(string target)
		{
			PlayerPrefs.SetString("TFTF", target);
			PlayerPrefs.DeleteKey("RunOnce");
			PlayerPrefs.SetString("reset", "1");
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
			Move(new Vector2(Screen.width * from, Screen.height / 2f), new Vector2(Screen.width * (to - from), 0), null);
		}

		/// <summary>A finger drag from the object's place on screen, half the screen's width that
		/// way: a press on it, the move, and its release.</summary>
		public static bool Drag(string what, float dx, float dy)
		{
			GameObject g = Find(what);
			if (!g) return false;
			Vector3 p = g.transform.position - Menu.cam.transform.position;
			Engine.Mouse(g, "OnMouseDown");
			Move(new Vector2(p.x * 100 + Screen.width / 2f, p.y * 100 + Screen.height / 2f), new Vector2(dx * Screen.width / 2, dy * Screen.width / 2), g);
			return true;
		}

		/// <summary>One finger (a touch and the mouse) pressed, moved by this much over four frames and
		/// lifted, released on the object pressed if there is one.</summary>
		private static void Move(Vector2 from, Vector2 by, GameObject pressed)
		{
			Input.mouseHeld = Input.mouseDown = true;
			for (int i = 0; i <= 4; i++)
			{
				Input.mousePosition = new Vector3(from.x + by.x * i / 4, from.y + by.y * i / 4, 0);
				Input.touches.Clear();
				Input.touches.Add(new Touch { position = Input.mousePosition, deltaPosition = new Vector2(i == 0 ? 0 : by.x / 4, i == 0 ? 0 : by.y / 4), tapCount = 1 });
				Engine.Step();
			}
			if (pressed) Engine.Mouse(pressed, "OnMouseUp");
			Input.touches.Clear();
			Input.mouseHeld = false;
			Input.mouseUp = true;
			Engine.Step();
		}

		/// <summary>The models on screen: played (under GOLoad), or on the target found.</summary>
		private static IEnumerable<Transform> ModelsShown()
		{
			if (!Menu.main) yield break;
			var holders = new List<Transform> { Menu.main.GOLoad.transform };
			foreach (Transform target in Menu.targets.transform)
				if (target.name == PlayerPrefs.GetString("TFTF")) holders.Add(target.GetChild(0));
			foreach (Transform holder in holders)
				foreach (Transform model in holder)
					if (model.gameObject.activeInHierarchy && model.name != "downloadIcon") yield return model;
		}

		/// <summary>A model (after the prefix) and each of its parts (indented): its place, its picture
		/// and what its animation or sound plays.</summary>
		private static IEnumerable<string> Parts(Transform part, string prefix, string indent)
		{
			string shown = prefix + part.name + " at " + part.position;
			if (part.GetComponent<Renderer>() is Renderer r && r.enabled && r.material.mainTexture)
				shown += ", picture " + r.material.mainTexture.name + (r.material.mainTextureOffset.x != 0 || r.material.mainTextureOffset.y != 0 ? " offset " + r.material.mainTextureOffset : "");
			if (part.GetComponent<Animation>() is Animation a && a.isPlaying) shown += ", playing " + a.lastPlayed;
			if (part.GetComponent<AudioSource>() is AudioSource s && s.isPlaying) shown += ", sound " + s.clip.name;
			yield return shown;
			foreach (Transform child in part)
				if (child.gameObject.activeInHierarchy)
					foreach (string p in Parts(child, indent, indent + "  ")) yield return p;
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
			if (Menu.sliding && (SystemInfo.deviceModel == "iPhone" || SystemInfo.deviceModel == "iPod Touch"))
				yield return "sliding panel at " + Menu.sliding.transform.position + ", handle " + Menu.sliding.slider.material.mainTexture.name;
			foreach (Transform model in ModelsShown())
				foreach (string part in Parts(model, "model: ", "  ")) yield return part;
			foreach (GuiControl c in GUI.drawn) yield return "gui: " + c;
		}
	}
}
