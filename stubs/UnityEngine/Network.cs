// Stand-in for the Unity engine (not the engine itself): WWW does real requests (http through the
// http_proxy setting, file:// from the disk, jar:file:// from the app package), Ping a real
// reachability check. AssetBundle is the renderer's format and is not rebuilt: its main asset is a
// new GameObject named by the file's text, made by the host's builder for that name when it has
// one. AndroidJavaClass, the Java plug-in side, only logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class WWW : IDisposable
	{
		private static HttpClient client;
		private static string clientProxy;

		public readonly string url;
		private readonly CancellationTokenSource cancel = new CancellationTokenSource();
		private byte[] data;
		private string failure;
		private bool done;
		internal bool disposed;
		private AssetBundle bundle;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			HttpClient http = url.StartsWith("http") ? Client() : null;
			Engine.inFlight.Add((Task.Run(() => Fetch(http, form)), () => done = !disposed));
		}

		private static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (client == null || proxy != clientProxy)
			{
				clientProxy = proxy;
				var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
				client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
			}
			return client;
		}

		private async Task Fetch(HttpClient http, WWWForm form)
		{
			try
			{
				if (url.StartsWith("jar:file://"))
				{
					int bang = url.IndexOf("!/", StringComparison.Ordinal);
					using (ZipArchive zip = ZipFile.OpenRead(url.Substring(11, bang - 11)))
					{
						ZipArchiveEntry entry = zip.GetEntry(url.Substring(bang + 2)) ?? throw new FileNotFoundException("Couldn't open file " + url);
						using (var s = new MemoryStream())
						{
							using (Stream e = entry.Open()) e.CopyTo(s);
							data = s.ToArray();
						}
					}
				}
				else if (url.StartsWith("file://")) data = File.ReadAllBytes(url.Substring(7));
				else
				{
					HttpResponseMessage answer = form == null
						? await http.GetAsync(url, cancel.Token)
						: await http.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
					data = await answer.Content.ReadAsByteArrayAsync();
					if ((int)answer.StatusCode >= 400) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress is only ever 0 or 1 here, unlike Unity, which reports the fraction downloaded
		/// so far.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes, Path.GetFileName(url)); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && failure == null)
					bundle = new AssetBundle { name = text };
				return bundle;
			}
		}

		public void Dispose()
		{
			disposed = true;
			done = false;
			cancel.Cancel();
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public sealed class AssetBundle : Object
	{
		private Object main;

		/// <summary>Made when first asked for.</summary>
		public Object mainAsset { get { return main ?? (main = Engine.Asset(name)); } }

		public void Unload(bool unloadAllLoadedObjects)
		{
			Engine.DestroyNow(main);
			Engine.DestroyNow(this);
		}
	}

	public sealed class Ping
	{
		private bool answered;

		public Ping(string address)
		{
			Task<bool> reply = Task.Run(() =>
			{
				try { return new System.Net.NetworkInformation.Ping().Send(address, 1000).Status == System.Net.NetworkInformation.IPStatus.Success; }
				catch (Exception) { return false; }
			});
			Engine.inFlight.Add((reply, () => answered = reply.Result));
		}

		public bool isDone { get { return answered; } }
	}

	public sealed class AndroidJavaClass
	{
		private readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		/// <summary>
		/// Only logs the call and returns the default value of T; Unity instead calls the static
		/// Java method on the device and returns its result.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Engine.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default(T);
		}
	}
}
