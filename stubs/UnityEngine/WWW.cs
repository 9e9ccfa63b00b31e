// Stand-in for Unity's WWW (engine stand-in): real HTTP through System.Net.Http in the background.
// GAME_SERVER (or ServerOverride) replaces the scheme, host and port of every request URL.
// isDone turns true once the reply is in; reading error, text, bytes or texture waits for it.
// Frames take no real time here, so the first look at isDone waits up to ANSWER_WAIT of real time
// for the reply: a server that answers is seen at once; a silent one still lets the game time out.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		public static string ServerOverride;
		// Unity's WWW never times out; this bound only lies past ServerManager's own 30 s time-out.
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		static readonly TimeSpan ANSWER_WAIT = TimeSpan.FromSeconds(3);
		bool waited;

		readonly string url;
		readonly Task task;
		string err;
		byte[] data;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = Redirect(url);
			EngineHost.Record((form == null ? "GET " : "POST ") + this.url);
			if (!EngineHost.Online)
			{
				err = "no connection";
				task = Task.CompletedTask;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, this.url);
			if (form != null)
				request.Content = new FormUrlEncodedContent(form.fields);
			task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							err = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					err = e.Message;
				}
			});
		}

		static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server))
				server = ServerOverride;
			Uri u;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u))
				return url;
			Uri s = new Uri(server);
			return s.Scheme + "://" + s.Authority + u.PathAndQuery;
		}

		void Wait()
		{
			task.Wait();
		}

		public bool isDone
		{
			get
			{
				if (!waited)
				{
					waited = true;
					task.Wait(ANSWER_WAIT);
				}
				return task.IsCompleted;
			}
		}

		public string error
		{
			get { Wait(); return err; }
		}

		public byte[] bytes
		{
			get { Wait(); return data ?? new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// A texture of the image's size when the reply is a PNG, else 1x1.
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
					return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) { name = url };
				return new Texture2D(1, 1) { name = url };
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
