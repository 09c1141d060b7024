// Stand-in for the engine (UnityEngine): WWWForm and WWW, doing real HTTP with HttpClient.
// A request runs to its end when it is made, so that a run of frames repeats exactly; a coroutine
// that yields it goes on at the next frame, as it would over a network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}
	}

	public class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage reply;
				if (form == null)
				{
					reply = client.GetAsync(url).GetAwaiter().GetResult();
				}
				else
				{
					ByteArrayContent content = new ByteArrayContent(form.data);
					content.Headers.TryAddWithoutValidation("Content-Type", form.headers["Content-Type"]);
					reply = client.PostAsync(url, content).GetAwaiter().GetResult();
				}
				text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		bool waited;
		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return !waited && (waited = true); }
		void IEnumerator.Reset() { }
	}
}
