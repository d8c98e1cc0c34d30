// Stand-in for UnityEngine's WWW and WWWForm (Unity 4 engine API): real HTTP on a background task.
// With the setting GAME_SERVER (e.g. http://127.0.0.1:8080) every request goes to that base with its own path and query.
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		private readonly StringBuilder m_Body = new StringBuilder();

		public WWWForm()
		{
		}

		public void AddField(string fieldName, string value)
		{
			if (m_Body.Length > 0)
				m_Body.Append('&');
			m_Body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}

		internal byte[] Data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
	}

	public sealed class WWW
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly object m_Lock = new object();
		private bool m_IsDone;
		private string m_Text;
		private string m_Error;

		// POST the form; the reply arrives on a background task.
		public WWW(string url, WWWForm form)
		{
			EngineLoop.Trace("http POST " + url);
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Target(url));
			request.Content = new ByteArrayContent(form.Data);
			request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			System.Threading.Interlocked.Increment(ref s_InFlight);
			Task.Run(() => Send(request));
		}

		// Requests not yet answered; EngineLoop paces frames by the wall clock while any are.
		internal static int s_InFlight;

		private static string Target(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server))
				return url;
			return server.TrimEnd('/') + new Uri(url).PathAndQuery;
		}

		private async Task Send(HttpRequestMessage request)
		{
			string text = "", error = null;
			try
			{
				using (HttpResponseMessage response = await Client.SendAsync(request))
				{
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is TaskCanceledException ? "Request timed out" : e.Message;
			}
			lock (m_Lock)
			{
				m_Text = text;
				m_Error = error;
				m_IsDone = true;
			}
			System.Threading.Interlocked.Decrement(ref s_InFlight);
		}

		public bool isDone { get { lock (m_Lock) return m_IsDone; } }
		public string text { get { lock (m_Lock) return m_Text; } }
		// Null when the request succeeded.
		public string error { get { lock (m_Lock) return m_Error; } }

		// URL-encodes as Unity does: spaces become '+', other reserved characters %XX.
		public static string EscapeURL(string s)
		{
			return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
		}
	}
}
