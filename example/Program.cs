// The host's part: starts the app on a phone folder (the first argument, "phone" by default) and
// takes the user's actions from standard input, one a line, printing the log as it goes.
using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		private const string Help = @"actions, one a line:
  tap <name>           tap an object, or a tile by its shown name (<name>/DL, /DEL or /PLAY for its buttons)
  click <text>         click a control on screen by its text, picture or name
  type <text>          type into the focused field; clear: erase what it holds
  key back|return      press and release a key (back is the phone's Back key)
  swipe left|right     drag a finger across the screen
  drag <name> left|right|up|down   press on an object, drag the finger that way, release
  wait <seconds>       let time pass
  found <target>       the camera sees an AR target; lost: it no longer does
  pause / resume       the phone's power key
  show                 what is on screen
  quit";

		public static void Main(string[] args)
		{
			Engine.echo = Console.Out;
			Engine.requestTimeout = 1; // a slow answer keeps the user waiting no more than this a frame
			SystemInfo.deviceModel = Environment.GetEnvironmentVariable("DEVICE_MODEL") ?? SystemInfo.deviceModel;
			Phone.Start(args.Length > 0 ? args[0] : "phone");
			Engine.Wait(1);
			Console.WriteLine(Help);
			string line;
			while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			{
				string[] words = line.Split('#')[0].Trim().Split(' ', 2);
				string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
				bool done = true;
				switch (words[0])
				{
					case "tap": done = Phone.Tap(rest); Engine.Step(); break; // the next frame shows what it did
					case "click": done = Phone.Click(rest); break;
					case "type": Phone.Type(rest); break;
					case "clear": Phone.Type(new string('\b', 40)); break;
					case "key": Phone.Key(rest == "back" ? KeyCode.Escape : KeyCode.Return); break;
					case "swipe": Phone.Swipe(rest == "left"); break;
					case "drag": done = Drag(rest); break;
					case "wait": Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
					case "found": Phone.Found(rest); Engine.Step(); break;
					case "lost": Phone.Lost(); Engine.Step(); break;
					case "pause": Engine.Pause(true); Engine.Step(); break;
					case "resume": Engine.Pause(false); Engine.Step(); break;
					case "show": foreach (string s in Phone.Show()) Console.WriteLine("  " + s); break;
					case "quit": Engine.Quit(); return;
					case "": break;
					default: Console.WriteLine(Help); break;
				}
				if (!done) Console.WriteLine("nothing on screen is called " + rest);
			}
		}

		/// <summary>"drag <name> left|right|up|down".</summary>
		private static bool Drag(string what)
		{
			int last = what.LastIndexOf(' ');
			string way = what.Substring(last + 1);
			return Phone.Drag(what.Substring(0, Math.Max(last, 0)), way == "right" ? 1 : way == "left" ? -1 : 0, way == "up" ? 1 : way == "down" ? -1 : 0);
		}
	}
}
