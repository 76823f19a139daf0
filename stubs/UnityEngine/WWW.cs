// Stand-in for the Unity engine: UnityEngine.WWW and WWWForm. file:// and jar:file://archive!/entry are read at once,
// http(s):// goes through HttpClient on a background task (GET, or POST with bytes or a form).
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		byte[] m_bytes;
		string m_error;

		public WWW(string url) : this(url, (byte[])null) { }

		public WWW(string url, WWWForm form) : this(url, form.data) { }

		public WWW(string url, byte[] postData)
		{
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					Task.Run(() => Fetch(url, postData));
					return;
				}
				if (url.StartsWith("jar:file://"))
				{
					int bang = url.IndexOf("!/");
					if (bang < 0)
						throw new FileNotFoundException("no entry in " + url);
					using (ZipArchive zip = ZipFile.OpenRead(url.Substring(11, bang - 11)))
					{
						ZipArchiveEntry e = zip.GetEntry(url.Substring(bang + 2));
						if (e == null)
							throw new FileNotFoundException("no entry in " + url);
						MemoryStream ms = new MemoryStream();
						using (Stream s = e.Open())
							s.CopyTo(ms);
						m_bytes = ms.ToArray();
					}
				}
				else if (url.StartsWith("file://"))
					m_bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
				else
					throw new NotSupportedException("<url> malformed");
			}
			catch (Exception e)
			{
				m_error = e is IOException || e is UnauthorizedAccessException ? "Couldn't open file " + url : e.Message;
			}
			m_done = true;
		}

		async Task Fetch(string url, byte[] postData)
		{
			try
			{
				HttpResponseMessage r;
				if (postData == null)
					r = await s_http.GetAsync(url, m_cancel.Token);
				else
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					r = await s_http.PostAsync(url, content, m_cancel.Token);
				}
				using (r)
				{
					m_bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode)
						m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
			}
			m_done = true;
		}

		public bool isDone { get { return m_done; } }

		// Null until the request is done, and after a success.
		public string error { get { return m_done ? m_error : null; } }

		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }

		// Empty until done.
		public byte[] bytes { get { return m_done && m_bytes != null ? m_bytes : new byte[0]; } }

		// Stops a transfer still running and lets go of the data.
		public void Dispose()
		{
			m_cancel.Cancel();
			m_bytes = null;
		}

		// Form encoding of UTF-8 text, as the engine escapes: '+' for a space, lower-case %xx.
		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
		}
	}

	public sealed class WWWForm
	{
		readonly StringBuilder m_fields = new StringBuilder();

		public WWWForm() { }

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			if (m_fields.Length > 0)
				m_fields.Append('&');
			m_fields.Append(System.Web.HttpUtility.UrlEncode(fieldName, e)).Append('=').Append(System.Web.HttpUtility.UrlEncode(value, e));
		}

		// The body a WWW posts: application/x-www-form-urlencoded.
		internal byte[] data { get { return Encoding.ASCII.GetBytes(m_fields.ToString()); } }
	}
}
