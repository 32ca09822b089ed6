// Stand-in for Unity's UnityEngine.WWW over HttpClient: GET, or POST with headers; a file:// URL
// reads the file, or gives an error when it is missing. A coroutine
// that yields it resumes once the response is in (the frame waits for it, so runs stay
// repeatable). Texture data becomes a blank Texture2D named for its URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string m_url;
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				m_task = Read(new Uri(url).LocalPath);
				return;
			}
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null)
			{
				foreach (var h in headers)
				{
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			m_task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException?.Message ?? e.Message;
			}
		}

		async Task Read(string path)
		{
			try
			{
				m_bytes = await File.ReadAllBytesAsync(path).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}

		internal void Wait()
		{
			try { m_task.Wait(); } catch (AggregateException) { }
		}

		public override bool keepWaiting { get { return !isDone; } }

		public bool isDone { get { return m_task.IsCompleted; } }

		public string error { get { return isDone ? m_error : null; } }

		public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		public Texture2D textureNonReadable
		{
			get { return isDone && m_bytes.Length > 0 ? new Texture2D(1, 1) { name = m_url } : null; }
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	// The game names this namespace (for its web requests) but uses only WWW from UnityEngine.
	internal static class NamespaceMarker
	{
	}
}
