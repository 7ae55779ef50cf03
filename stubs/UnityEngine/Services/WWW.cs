// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request through one shared HttpClient (which honours http_proxy), completed during construction, or failed while the host is offline (the host runs game time ahead of the clock, so a request must not race the game's own time-outs).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		// The handler takes the default proxy, which on Linux comes from http_proxy/https_proxy/no_proxy.
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true, Proxy = HttpClient.DefaultProxy });

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;
		Texture2D tex;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		// With postData a POST (form-encoded unless the headers say otherwise), without it a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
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
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			// While the host is offline the request fails as on a device with no network.
			if (Application.internetReachability == NetworkReachability.NotReachable) { failure = "Cannot resolve destination host"; done = true; }
			else Fetch(request).GetAwaiter().GetResult();
		}

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public override bool keepWaiting { get { return !done; } }

		// Null on success; the status line or the failure's message otherwise.
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

		// A blank texture of the PNG's size (8x8 for anything else): the image is not decoded.
		public Texture2D texture
		{
			get
			{
				if (tex == null)
				{
					byte[] b = bytes;
					bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
					tex = new Texture2D(png ? BigEndian(b, 16) : 8, png ? BigEndian(b, 20) : 8, TextureFormat.DXT1, false);
				}
				return tex;
			}
		}

		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		// The image is not decoded, so the texture keeps its blank pixels.
		public void LoadImageIntoTexture(Texture2D texture) { }

		public void Dispose() { cancel.Cancel(); }
	}

	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		// The fields as an application/x-www-form-urlencoded body.
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

		// A new dictionary on each call, as in Unity, so callers may add to it.
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
