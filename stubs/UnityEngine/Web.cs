// Part of the engine stand-in: web requests (UnityWebRequest, WWW) over HttpClient, completing in a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	// Runs the requests and hands their results over at the end of a frame.
	internal static class Web
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private static readonly List<Pending> s_pending = new List<Pending>();

		internal sealed class Result
		{
			public byte[] data = new byte[0];
			public long code;
			public string error;
			public bool networkError;
			public Dictionary<string, string> headers = new Dictionary<string, string>();
		}

		private sealed class Pending
		{
			public Task<Result> task;
			public int frame;
			public Action<Result> done;
		}

		// GAME_WEB_HOSTS: "host=host:port,..." points the named hosts ("*": any other) at other addresses,
		// over plain HTTP (a stand-in server on this machine has no certificate for the host's name).
		internal static string Rewrite(string url)
		{
			string setting = Environment.GetEnvironmentVariable("GAME_WEB_HOSTS");
			if (string.IsNullOrEmpty(setting) || string.IsNullOrEmpty(url)) return url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile) return url;
			foreach (string pair in setting.Split(','))
			{
				int eq = pair.IndexOf('=');
				if (eq <= 0) continue;
				string from = pair.Substring(0, eq).Trim();
				string to = pair.Substring(eq + 1).Trim();
				if (from != "*" && !string.Equals(uri.Host, from, StringComparison.OrdinalIgnoreCase)) continue;
				UriBuilder b = new UriBuilder(uri);
				b.Scheme = Uri.UriSchemeHttp;
				int colon = to.LastIndexOf(':');
				int port;
				if (colon > 0 && int.TryParse(to.Substring(colon + 1), out port))
				{
					b.Host = to.Substring(0, colon);
					b.Port = port;
				}
				else
				{
					b.Host = to;
					b.Port = -1;
				}
				return b.Uri.ToString();
			}
			return url;
		}

		internal static void Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, Action<Result> done)
		{
			string target = Rewrite(url);
			Task<Result> task = Task.Run(() => Run(method, target, body, contentType, headers));
			lock (s_pending) s_pending.Add(new Pending { task = task, frame = Time.s_frameCount, done = done });
		}

		private static async Task<Result> Run(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers)
		{
			Result r = new Result();
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					// "file:///" before an absolute path (where a drive letter would follow) names that path.
					r.data = File.ReadAllBytes(uri.IsUnc && url.StartsWith("file:////") ? url.Substring(8) : uri.LocalPath);
					r.code = 200;
					return r;
				}
				using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), uri))
				{
					if (body != null)
					{
						msg.Content = new ByteArrayContent(body);
						if (contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					}
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
								msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (HttpResponseMessage resp = await s_client.SendAsync(msg).ConfigureAwait(false))
					{
						r.code = (long)resp.StatusCode;
						r.data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						foreach (var h in resp.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
						foreach (var h in resp.Content.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
						if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e.InnerException ?? e;
				r.networkError = true;
				r.error = e is TaskCanceledException ? "Request timeout" : inner.Message;
			}
			return r;
		}

		// Called at the end of each frame: requests finished by now complete (never in the frame they started).
		internal static void CompleteFinished()
		{
			List<Pending> ready = new List<Pending>();
			lock (s_pending)
			{
				for (int i = 0; i < s_pending.Count; i++)
				{
					Pending p = s_pending[i];
					if (p.task.IsCompleted && p.frame < Time.s_frameCount)
					{
						ready.Add(p);
						s_pending.RemoveAt(i--);
					}
				}
			}
			foreach (Pending p in ready)
			{
				Result r;
				try { r = p.task.Result; }
				catch (Exception e) { r = new Result { networkError = true, error = e.Message }; }
				try { p.done(r); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void Clear()
		{
			lock (s_pending) s_pending.Clear();
		}
	}

	public partial class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public WWWForm() { }

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		private bool m_done;
		private Web.Result m_result;
		private Texture2D m_texture;

		public WWW(string url) : this(url, (byte[])null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string contentType = null;
			Dictionary<string, string> other = new Dictionary<string, string>();
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
					else other[h.Key] = h.Value;
			if (postData != null && contentType == null) contentType = "application/x-www-form-urlencoded";
			Web.Send(postData == null ? "GET" : "POST", url, postData, contentType, other, r => { m_result = r; m_done = true; });
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Only 0 or 1 in this stub; Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public override bool keepWaiting { get { return !m_done; } }
		public string error { get { return m_done ? m_result.error : null; } }
		public byte[] bytes { get { return m_done ? m_result.data : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_result.data) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_result.headers : new Dictionary<string, string>(); } }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					if (m_done) m_texture.LoadImage(m_result.data);
				}
				return m_texture;
			}
		}

		public static string EscapeURL(string s) { return UnityWebRequest.EscapeURL(s); }

		/// <summary>
		/// Does nothing in this stub, so the request still runs and completes; Unity's Dispose
		/// stops the download and frees its resources.
		/// </summary>
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public partial class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public partial class DownloadHandler : IDisposable
	{
		internal byte[] m_data;

		public byte[] data { get { return m_data; } }
		public string text { get { return m_data == null ? null : Encoding.UTF8.GetString(m_data); } }
		public bool isDone { get; internal set; }

		internal virtual void Receive(byte[] bytes)
		{
			m_data = bytes;
			isDone = true;
		}

		public virtual void Dispose() { }
	}

	public partial class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public partial class DownloadHandlerTexture : DownloadHandler
	{
		private Texture2D m_texture;

		public DownloadHandlerTexture() { }
		/// <summary>
		/// The readable flag is ignored here; in Unity it decides whether the texture's pixel data
		/// stays readable from script.
		/// </summary>
		public DownloadHandlerTexture(bool readable) { }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null && m_data != null)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(m_data);
				}
				return m_texture;
			}
		}

		public static Texture2D GetContent(UnityWebRequest www)
		{
			DownloadHandlerTexture h = www.downloadHandler as DownloadHandlerTexture;
			return h == null ? null : h.texture;
		}
	}

	public partial class UploadHandlerRaw : IDisposable
	{
		internal readonly byte[] m_data;
		public UploadHandlerRaw(byte[] data) { m_data = data; }
		public byte[] data { get { return m_data; } }
		public string contentType { get; set; }
		public void Dispose() { }
	}

	public partial class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";

		private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
		private Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
		private UnityWebRequestAsyncOperation m_operation;
		private bool m_networkError;

		public UnityWebRequest() { }

		public UnityWebRequest(string url) { this.url = url; }

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandlerRaw uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; } = "GET";
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandlerRaw uploadHandler { get; set; }
		/// <summary>
		/// Stored but never used: every request here shares HttpClient's fixed 30-second timeout,
		/// unlike Unity, where this sets the request's own timeout in seconds, with 0 meaning none.
		/// </summary>
		public int timeout { get; set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public bool isNetworkError { get { return m_networkError; } }
		public bool isHttpError { get { return !m_networkError && responseCode >= 400; } }
		public float downloadProgress { get { return isDone ? 1f : (m_operation == null ? -1f : 0f); } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public ulong downloadedBytes { get { return downloadHandler == null || downloadHandler.data == null ? 0UL : (ulong)downloadHandler.data.Length; } }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public static UnityWebRequest Post(string uri, string postData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? ""))));
			r.uploadHandler.contentType = "application/x-www-form-urlencoded";
			return r;
		}

		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				char c = (char)b;
				if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || c == '-' || c == '_' || c == '.' || c == '*')
					sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(((int)b).ToString("x2"));
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s)
		{
			return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		public void SetRequestHeader(string name, string value) { m_headers[name] = value; }

		public string GetResponseHeader(string name)
		{
			foreach (KeyValuePair<string, string> h in m_responseHeaders)
				if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
			return null;
		}

		public Dictionary<string, string> GetResponseHeaders() { return new Dictionary<string, string>(m_responseHeaders); }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_operation != null) return m_operation;
			m_operation = new UnityWebRequestAsyncOperation { webRequest = this };
			UnityWebRequestAsyncOperation op = m_operation;
			byte[] body = uploadHandler == null ? null : uploadHandler.data;
			string contentType = uploadHandler == null ? null : uploadHandler.contentType;
			if (body != null && m_headers.ContainsKey("Content-Type")) contentType = m_headers["Content-Type"];
			Dictionary<string, string> headers = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> h in m_headers)
				if (!string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) headers[h.Key] = h.Value;
			Web.Send(method, url, body, contentType, headers, r =>
			{
				responseCode = r.code;
				error = r.error;
				m_networkError = r.networkError;
				m_responseHeaders = r.headers;
				if (downloadHandler != null) downloadHandler.Receive(r.data);
				isDone = true;
				op.Complete();
			});
			return op;
		}

		public AsyncOperation Send() { return SendWebRequest(); }

		/// <summary>
		/// Does nothing in this stub, so the request still completes and its callback runs; Unity's
		/// Abort ends the request as soon as possible.
		/// </summary>
		public void Abort() { }

		/// <summary>
		/// Empty here; Unity's Dispose frees the request and aborts it if it is still running.
		/// </summary>
		public void Dispose() { }
	}

	public static partial class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) { return GetTexture(uri, false); }

		public static UnityWebRequest GetTexture(string uri, bool nonReadable)
		{
			return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(!nonReadable), null);
		}
	}
}
