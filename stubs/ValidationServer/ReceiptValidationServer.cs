// Stand-in for the in-app receipt validation server that GarlevanParseInAppValidationManager posts
// to (PARSE_IAV_URL in the garlevandata resource): an HTTP endpoint on 127.0.0.1 (HttpListener)
// that runs only while a test holds it. It answers every POST with the refusal shape
// {"status": 21002, "message": ...} unless the test approves receipts, then with {"valid": true}
// for a body that carries a receipt. Test hook: ReceiptValidationServer.Start(url, approve).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ValidationServer
{
	public sealed class ReceiptValidationServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();

		// Whether receipts are approved; the test may change it while the server runs.
		public volatile bool Approve;

		// The request bodies received, in order.
		public readonly List<string> Requests = new List<string>();

		ReceiptValidationServer(string url, bool approve)
		{
			var uri = new Uri(url);
			if (uri.Host != "127.0.0.1")
				throw new ArgumentException("The stand-in validation server listens on 127.0.0.1 only: " + url);
			Approve = approve;
			m_listener.Prefixes.Add(uri.Scheme + "://127.0.0.1:" + uri.Port + "/");
			m_listener.Start();
			Task.Run(Serve);
		}

		public static ReceiptValidationServer Start(string url, bool approve)
		{
			return new ReceiptValidationServer(url, approve);
		}

		async Task Serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await m_listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				lock (Requests)
					Requests.Add(body);
				var request = DALTETEC_MiniJSON.Json.Deserialize(body) as Dictionary<string, object>;
				bool valid = Approve && request != null && request.ContainsKey("receipt") && request["receipt"] != null;
				var answer = valid
					? "{\"valid\":true}"
					: "{\"status\":21002,\"message\":\"The receipt was refused by the validation server.\"}";
				var bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "application/json";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}
}
