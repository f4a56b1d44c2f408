// Stand-in for the Unity engine's WWW and WWWForm: real HTTP with HttpClient. Every request goes to the address
// in the setting GAME_SERVER (its URL's path and query kept); without it every request ends with a network error.
// A request is finished when the game first asks whether it is done, so a frame never outruns an answer.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }

		public byte[] data
		{
			get
			{
				List<string> parts = new List<string>();
				foreach (KeyValuePair<string, string> f in fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	public sealed class AssetBundle : Object
	{
		/// <summary>
		/// Always null here; Unity returns the named asset from the bundle.
		/// </summary>
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task task;
		byte[] body = new byte[0];
		string failure;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = Redirect(url);
			if (target == null) { failure = "Cannot resolve destination host"; return; }
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove("Content-Type");
						request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
					}
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			task = Send(request);
		}

		/// <summary>The address a request really goes to: GAME_SERVER with the URL's path and query; null without it.</summary>
		public static string Redirect(string url)
		{
			string server = Application.serverAddress;
			if (server == null) return null;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return server + "/" + url.TrimStart('/');
			return server + uri.PathAndQuery;
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					foreach (var h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (var h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					headers["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
			}
		}

		void Finish()
		{
			if (task != null && !task.IsCompleted) task.Wait(TimeSpan.FromSeconds(20));
		}

		/// <summary>
		/// Waits at most 20 seconds for the request, then reports done even if it is still running;
		/// Unity's isDone never blocks.
		/// </summary>
		public bool isDone { get { Finish(); return true; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { Finish(); return failure; } }
		public string text { get { Finish(); return Encoding.UTF8.GetString(body); } }
		public byte[] bytes { get { Finish(); return body; } }
		public Dictionary<string, string> responseHeaders { get { Finish(); return headers; } }
		public float progress { get { return isDone ? 1f : 0f; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		/// <summary>
		/// Always null here, unlike Unity, which gives the downloaded bundle.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }

		/// <summary>
		/// The version is ignored and nothing is cached: each call makes a new request.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }

		public void Dispose() { }
	}
}
