// Small working replacement of the app's web backend, which can't be had here. It takes the
// requests the app sends through the proxy setting (absolute URLs, any host name) and does the
// work on a data folder: accounts, each user's uploads, public items (a folder per category),
// exclusive AR files, thumbnails and the app's current version. `--delay <seconds>` holds each
// file it serves that long, as a slow network does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Backend
{
	public sealed class Account
	{
		public string name { get; set; }
		public string email { get; set; }
		public string username { get; set; }
		public string password { get; set; }
		public string city { get; set; }
		public string country { get; set; }
	}

	public static class Server
	{
		public static void Main(string[] args)
		{
			string data = args.SkipWhile(a => a != "--data").Skip(1).FirstOrDefault() ?? Path.Combine(AppContext.BaseDirectory, "data");
			string url = args.SkipWhile(a => a != "--urls").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:8088";
			double delay = double.Parse(args.SkipWhile(a => a != "--delay").Skip(1).FirstOrDefault() ?? "0", CultureInfo.InvariantCulture);
			WebApplication app = Build(data, url, delay);
			app.Run();
		}

		/// <summary>The server on a data folder, bound to a loopback address (port 0 takes a free one);
		/// each file it serves is held for the delay, in seconds.</summary>
		public static WebApplication Build(string data, string url, double delay = 0)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls(url);
			WebApplication app = builder.Build();
			var backend = new Store(Path.GetFullPath(data));
			app.Map("/{**path}", async (HttpContext context) =>
			{
				IResult answer = backend.Answer(context);
				if (delay > 0 && answer is IFileHttpResult) await Task.Delay(TimeSpan.FromSeconds(delay), context.RequestAborted);
				return answer;
			});
			return app;
		}
	}

	internal sealed class Store
	{
		private const string Host = "http://models.example";
		private readonly string data;
		private readonly object gate = new object();

		internal Store(string data) { this.data = data; }

		private string DataPath(params string[] parts)
		{
			if (parts.Any(p => p.Contains("..") || p.Contains('/') || p.Contains('\\'))) throw new ArgumentException("bad path");
			return Path.Combine(new[] { data }.Concat(parts).ToArray());
		}

		private List<Account> Accounts()
		{
			return JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(DataPath("accounts.json")));
		}

		private Account Find(string username) { return Accounts().FirstOrDefault(a => a.username == username); }

		internal IResult Answer(HttpContext context)
		{
			IQueryCollection q = context.Request.Query;
			string path = context.Request.Path.Value ?? "/";
			string last = path.Substring(path.LastIndexOf('/') + 1);
			try
			{
				lock (gate)
				{
					switch (last)
					{
						case "checkid.php":
							Account a = Find(q["username"]);
							return Text(a != null && a.password == q["password"] && q["secretKey"] == Secret() ? "right" : "wrong");
						case "getUser.php":
							Account u = Find(q["username"]);
							return u == null ? Results.NotFound() : Text(u.name);
						case "getUpload.php":
							return Text(Uploads(q["username"]));
						case "getItemPublic.php":
							return Text(PublicList());
						case "checkUserId.php":
							return Text(Find(q["username"]) == null ? "right" : "wrong");
						case "postUser.php":
							return Register(context.Request.ReadFormAsync().Result);
						case "delUpload.php":
							string upload = DataPath("uploads", q["username"], q["fname"]);
							if (!File.Exists(upload)) return Results.NotFound();
							File.Delete(upload);
							return Text("deleted");
						case "checkV.php":
							return Text(File.ReadAllText(DataPath("version.txt")).Trim());
					}
					return Results.File(FileFor(path.Split('/')), "application/octet-stream");
				}
			}
			catch (Exception e) when (e is IOException || e is ArgumentException || e is InvalidOperationException)
			{
				return Results.NotFound();
			}
		}

		private string Secret() { return File.ReadAllText(DataPath("secret.txt")).Trim(); }

		private static IResult Text(string s) { return Results.Text(s, "text/plain", Encoding.UTF8); }

		private string Uploads(string name)
		{
			var lines = new StringBuilder();
			string folder = DataPath("uploads", name);
			if (!Directory.Exists(folder)) return string.Empty;
			foreach (string f in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
				lines.Append(Host + "/AR/uploads/" + name + "/" + Path.GetFileName(f) + "\n");
			string preparing = Path.Combine(folder, "preparing");
			if (Directory.Exists(preparing))
				foreach (string f in Directory.GetFiles(preparing)) lines.Append("not allow\n");
			return lines.ToString();
		}

		private string PublicList()
		{
			var lines = new StringBuilder();
			foreach (string category in Directory.GetDirectories(DataPath("public")).OrderBy(d => d, StringComparer.Ordinal))
				foreach (string f in Directory.GetFiles(category).OrderBy(f => f, StringComparer.Ordinal))
					lines.Append(Host + "/AR/publicAndroid/" + Path.GetFileName(category) + "/" + Path.GetFileName(f).Replace(' ', '_') + "\n");
			return lines.ToString();
		}

		private IResult Register(IFormCollection form)
		{
			string[] fields = { form["name"], form["email"], form["username"], form["password"], form["city"], form["country"] };
			if (form["hash"] != (string.Concat(fields) + Secret()).ToLower()) return Results.StatusCode(403);
			List<Account> accounts = Accounts();
			if (accounts.Any(a => a.username == fields[2])) return Results.Conflict();
			accounts.Add(new Account { name = fields[0], email = fields[1], username = fields[2], password = fields[3], city = fields[4], country = fields[5] });
			File.WriteAllText(DataPath("accounts.json"), JsonSerializer.Serialize(accounts, new JsonSerializerOptions { WriteIndented = true }));
			return Text("registered");
		}

		/// <summary>The file a download asks for: public items by category (an upload when the category
		/// is empty), uploads, exclusive AR files and thumbnails.</summary>
		private string FileFor(string[] segments)
		{
			string[] s = segments.SkipWhile(p => p != "AR").Skip(1).ToArray();
			if (s.Length == 3 && s[0] == "publicAndroid" && s[1].Length == 0)
				return Directory.GetFiles(DataPath("uploads"), s[2], SearchOption.AllDirectories).First();
			if (s.Length == 3 && s[0] == "publicAndroid") return Existing(DataPath("public", s[1], s[2]));
			if (s.Length == 3 && s[0] == "uploads") return Existing(DataPath("uploads", s[1], s[2]));
			if (s.Length == 2 && s[0] == "thumbnails") return Existing(DataPath("thumbnails", s[1]));
			if (s.Length >= 3 && s[0] == "exclusive_AR") return Existing(DataPath(new[] { "exclusive" }.Concat(s.Skip(1)).ToArray()));
			throw new FileNotFoundException();
		}

		private static string Existing(string file)
		{
			if (!File.Exists(file)) throw new FileNotFoundException(file);
			return file;
		}
	}
}
