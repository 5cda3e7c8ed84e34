// Stand-in for Unity's WWW: a real HTTP GET, sent to the content-server stand-in that CONTENT_SERVER names.
using System;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return false; } }

		/// The URL with its scheme and host replaced by CONTENT_SERVER (e.g. http://127.0.0.1:8000),
		/// or null when CONTENT_SERVER is unset: the game's own hosts are never reached.
		public static string MapUrl(string url)
		{
			var server = Environment.GetEnvironmentVariable("CONTENT_SERVER");
			if (string.IsNullOrEmpty(server)) return null;
			var u = new Uri(url);
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		/// Fetches at once, so the answer is there on the frame the coroutine next looks.
		public WWW(string url)
		{
			var mapped = MapUrl(url);
			if (mapped == null) { error = "Cannot resolve destination host"; return; }
			try
			{
				var response = client.GetAsync(mapped).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}

		/// The image, or Unity's 8×8 error texture when the data is no image.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
		public void Dispose() { }
	}
}
