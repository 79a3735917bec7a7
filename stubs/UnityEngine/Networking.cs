// Part of the stand-in for the Unity engine (no rendering or physics): WWW and WWWForm over System.Net, asset bundles, Ping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	// The request runs on a background thread from the constructor; every member waits for it to end.
	public class WWW : IDisposable
	{
		/// <summary>
		/// WWW starts a background HTTP request or file read when it is constructed, then hands out
		/// the body, the upper-cased response headers and the error through getters that block
		/// until the request ends; WWWForm builds URL-encoded post bodies, and Ping's result
		/// depends only on the address form and GAME_SERVER.
		/// </summary>
		readonly string url;
		readonly Thread thread;
		byte[] body = new byte[0];
		string err;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			thread = new Thread(() => Run(postData, headers)) { IsBackground = true };
			thread.Start();
		}

		// hosts other than this machine go to GAME_SERVER, keeping path and query
		static Uri Map(Uri u)
		{
			if (u.Host == "127.0.0.1" || u.Host == "localhost") return u;
			var server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) throw new WebException("Couldn't resolve host '" + u.Host + "' (GAME_SERVER is not set)");
			var s = new Uri(server);
			return new UriBuilder(u) { Scheme = s.Scheme, Host = s.Host, Port = s.Port }.Uri;
		}

		void Run(byte[] postData, Hashtable hs)
		{
			try
			{
				if (url.StartsWith("file://")) { body = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7))); return; }
				var req = (HttpWebRequest)WebRequest.Create(Map(new Uri(url)));
				req.Proxy = null;
				req.Timeout = 30000;
				if (hs != null)
					foreach (DictionaryEntry h in hs)
					{
						var k = h.Key.ToString(); var v = h.Value == null ? "" : h.Value.ToString();
						if (k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = v;
						else if (k.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = v;
						else req.Headers[k] = v;
					}
				if (postData != null)
				{
					req.Method = "POST";
					req.ContentLength = postData.Length;
					using (var s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse resp;
				try { resp = (HttpWebResponse)req.GetResponse(); }
				catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
				using (resp)
				{
					var ms = new MemoryStream();
					using (var s = resp.GetResponseStream()) s.CopyTo(ms);
					body = ms.ToArray();
					headers["STATUS"] = "HTTP/" + resp.ProtocolVersion + " " + (int)resp.StatusCode + " " + resp.StatusDescription;
					foreach (string k in resp.Headers.AllKeys) headers[k.ToUpperInvariant()] = resp.Headers[k];
					if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + resp.StatusDescription;
				}
			}
			catch (Exception e) { err = e.Message; }
		}

		void Wait() { thread.Join(); }

		public bool isDone { get { Wait(); return true; } }
		public string error { get { Wait(); return err; } }
		public byte[] bytes { get { Wait(); return body; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { Wait(); return headers; } }

		static string FileName(string url)
		{
			var path = url.Split('?')[0];
			var name = path.Substring(path.LastIndexOf('/') + 1);
			return name.Split('.')[0];
		}

		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(2, 2) { name = FileName(url) }; tex.LoadImage(bytes); }
				return tex;
			}
		}

		// no real bundles: the main asset is a blank template object named after the file
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null)
				{
					var model = new GameObject(FileName(url), false);
					if (Engine.Furnish != null) Engine.Furnish(model);
					bundle = new AssetBundle { mainAsset = model, name = FileName(url) };
				}
				return bundle;
			}
		}

		/// <summary>
		/// This Dispose does nothing, while Unity's stops the request and frees it.
		/// </summary>
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; internal set; }
		/// <summary>
		/// This ignores unloadAllLoadedObjects, while Unity with true also destroys the objects
		/// loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	// as in Unity, only an IP address is pinged (anything else never finishes); reachable when it is this
	// machine or the server stand-in is set
	public sealed class Ping
	{
		readonly float start = Engine.realtime;
		readonly bool reachable;
		public Ping(string address)
		{
			IPAddress ip;
			reachable = IPAddress.TryParse(address, out ip) && (IPAddress.IsLoopback(ip) || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")));
		}
		public bool isDone { get { return reachable && Engine.realtime >= start + 0.05f; } }
	}
}
