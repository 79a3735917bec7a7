// Stands in for the game's server: the login (form username/password, a session cookie),
// GET /authenticate/<table>/index/<lastUpdated> (that table's rows updated at or after that time, as a
// JSON array of objects keyed by column name), the files those rows name (blank placeholders),
// and the ping. Data: data/<table>.json, columns named as the game's tables (the field enums of Enums.cs,
// column 0 named <table>ID); "$SERVER" in a value becomes the address the request came to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

public static class Program
{
	static readonly HashSet<string> sessions = new HashSet<string>();
	static readonly string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
	// A blank 1x1 white PNG.
	static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

	public static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (args.Length == 0 && string.IsNullOrEmpty(server))
		{
			Console.Error.WriteLine("usage: mono Server.exe PORT   (or set GAME_SERVER=http://127.0.0.1:PORT)");
			return 1;
		}
		Start(args.Length > 0 ? int.Parse(args[0]) : new Uri(server).Port);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	public static HttpListener Start(int port)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("Server stand-in listening on http://127.0.0.1:" + port + "/");
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
				try { Handle(c.Request, c.Response); }
				catch (Exception e) { Console.WriteLine(e); c.Response.StatusCode = 500; }
				c.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Handle(HttpListenerRequest req, HttpListenerResponse res)
	{
		string path = req.Url.AbsolutePath;
		Console.WriteLine(req.HttpMethod + " " + path);
		string[] parts = path.Trim('/').Split('/');
		if (path == "/authenticate/login")
		{
			var form = ReadForm(req);
			string user, pass;
			if (!form.TryGetValue("username", out user) || !form.TryGetValue("password", out pass) || user == "" || pass == "")
			{
				Send(res, 401, "Login failed");
				return;
			}
			string token = Guid.NewGuid().ToString("N");
			lock (sessions) sessions.Add(token);
			res.Headers.Add("Set-Cookie", "session=" + token + "; Path=/");
			Send(res, 200, "Logged in as " + user);
		}
		else if (parts[0] == "authenticate")
		{
			Cookie cookie = req.Cookies["session"];
			bool known;
			lock (sessions) known = cookie != null && sessions.Contains(cookie.Value);
			if (!known) Send(res, 401, "Not logged in");
			else if (parts.Length == 4 && parts[2] == "index") SendRows(req, res, parts[1], long.Parse(parts[3]));
			else Send(res, 200, "Authenticated");
		}
		else if (parts[0] == "files" && parts.Length == 2)
		{
			byte[] body = parts[1].EndsWith(".png") ? blankPng : Encoding.UTF8.GetBytes("placeholder asset bundle " + parts[1]);
			res.ContentType = "application/octet-stream";
			res.OutputStream.Write(body, 0, body.Length);
		}
		else if (path == "/public/downloads/test.html") Send(res, 200, "OK");
		else Send(res, 404, "Not found");
	}

	static void SendRows(HttpListenerRequest req, HttpListenerResponse res, string table, long since)
	{
		string file = Path.Combine(dataDir, table + ".json");
		if (!File.Exists(file))
		{
			Send(res, 404, "No table " + table);
			return;
		}
		var json = new JavaScriptSerializer();
		string self = "http://" + req.Url.Authority;
		var rows = ((object[])json.DeserializeObject(File.ReadAllText(file)))
			.Cast<Dictionary<string, object>>()
			.Where(r => Convert.ToInt64(r["lastUpdated"]) >= since)
			.Select(r => r.ToDictionary(kv => kv.Key, kv => kv.Value is string s ? s.Replace("$SERVER", self) : kv.Value))
			.ToList();
		res.ContentType = "application/json";
		Send(res, 200, json.Serialize(rows));
	}

	static Dictionary<string, string> ReadForm(HttpListenerRequest req)
	{
		var form = new Dictionary<string, string>();
		string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
		foreach (string pair in body.Split('&'))
		{
			string[] kv = pair.Split(new[] { '=' }, 2);
			if (kv.Length == 2) form[Unescape(kv[0])] = Unescape(kv[1]);
		}
		return form;
	}

	static string Unescape(string s)
	{
		return Uri.UnescapeDataString(s.Replace('+', ' '));
	}

	static void Send(HttpListenerResponse res, int status, string text)
	{
		byte[] body = Encoding.UTF8.GetBytes(text);
		res.StatusCode = status;
		if (res.ContentType == null) res.ContentType = "text/plain; charset=utf-8";
		res.OutputStream.Write(body, 0, body.Length);
	}
}
