// Test helpers: a new phone in a temporary folder for each test, a fresh process's static fields,
// and the backend's replacement on a free loopback port with a copy of its data folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Backend;
using Example;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class AppTest : IDisposable
	{
		protected readonly string folder = Path.Combine(Path.GetTempPath(), "arlib-" + Guid.NewGuid().ToString("N"));
		protected string data;
		private WebApplication server;
		private TcpListener silent;

		static AppTest()
		{
			// The test's thread waits for requests that the server and the client answer on the
			// thread pool: enough threads from the start, so none waits for the pool to grow.
			ThreadPool.SetMinThreads(32, 32);
		}

		protected AppTest()
		{
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		}

		/// <summary>The backend's replacement on a copy of its data, reached through http_proxy.</summary>
		protected void StartServer()
		{
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "ARLibrary.sln"))) root = Path.GetDirectoryName(root);
			data = Path.Combine(folder, "server");
			Copy(Path.Combine(root, "stubs", "server", "data"), data);
			server = Server.Build(data, "http://127.0.0.1:0");
			server.StartAsync().Wait();
			Environment.SetEnvironmentVariable("http_proxy", server.Urls.First());
		}

		/// <summary>A backend that takes requests and never answers; frames stop waiting for them.</summary>
		protected void SilentServer()
		{
			silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://" + silent.LocalEndpoint);
			Engine.requestTimeout = 0.01;
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		/// <summary>Starts the app as a new process would: the scripts' static fields as at load.</summary>
		protected void StartApp()
		{
			foreach (Type t in typeof(mainMenu).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				t.TypeInitializer?.Invoke(null, null);
			}
			Phone.Start(folder);
		}

		/// <summary>Starts the app and waits until the main menu's library shows.</summary>
		protected void StartToLibrary()
		{
			StartApp();
			Engine.Wait(8);
		}

		/// <summary>With the server, a start to the guest's public library, back from the AR scan
		/// that the startup opens.</summary>
		protected void ToPublicLibrary()
		{
			StartServer();
			StartToLibrary();
			Phone.Click("backFromScan");
		}

		/// <summary>From the guest's public library, the private library with the login form.</summary>
		protected void OpenLoginForm()
		{
			ToPublicLibrary();
			Phone.Tap("PRIVATE");
			Engine.Wait(0.5f);
		}

		/// <summary>Starts with the server; the startup puts the app in the AR scan.</summary>
		protected void StartScanning()
		{
			StartToLibrary();
			Assert.True(bExclusiveAR.onEAR);
		}

		/// <summary>The AR tracker finds the target; what it holds is fetched or loaded.</summary>
		protected static void Find(string target)
		{
			Phone.Found(target);
			Engine.Step(4);
		}

		/// <summary>From the public library, a tap on the item's tile downloads it, another plays
		/// it: the model loaded from its bundle and shown.</summary>
		protected static GameObject Play(string item)
		{
			Phone.Tap(item);
			Engine.Step(2);
			Phone.Tap(item);
			Engine.Step(3);
			return Menu.main.GOLoad.transform.GetChild(0).gameObject;
		}

		/// <summary>The names of the tiles on screen.</summary>
		protected static string[] Shown() { return Phone.Tiles().Select(Phone.Shown).ToArray(); }

		/// <summary>A part of a tile, by the tile's shown name.</summary>
		protected static GameObject Part(string tile, string part) { return Phone.Find(tile + "/" + part); }

		protected static void Fill(string field, string text)
		{
			Phone.Click(field);
			Phone.Type(new string('\b', 40) + text);
		}

		protected static void SignIn(string user, string password)
		{
			Fill("uname", user);
			Fill("upass", password);
			Phone.Click("blogin");
			Engine.Wait(1);
		}

		public void Dispose()
		{
			server?.StopAsync().Wait();
			silent?.Stop();
			Engine.requestTimeout = 10;
			SystemInfo.deviceModel = "Android phone";
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}
	}
}
