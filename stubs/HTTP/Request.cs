// A small replacement for the HTTP client library: Request posts a WWWForm with HttpClient and
// hands back a Response, or the exception that stopped it.
// The request runs to its end inside Send(), so that a run of frames repeats exactly; the caller's
// coroutine takes the reply on the next frame, as it would over a network.
using System;
using System.Collections;
using System.Net.Http;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly string url;
		readonly WWWForm form;

		// Null on success; set when the server could not be reached, did not answer in time or
		// answered with a non-success status.
		public Exception exception { get; private set; }
		public Response response { get; private set; }

		public Request(string url, WWWForm form)
		{
			this.url = url;
			this.form = form;
		}

		// Posts the form and blocks until the reply, then returns an IEnumerator for the caller's
		// coroutine to yield: it waits one frame.
		public IEnumerator Send()
		{
			try
			{
				ByteArrayContent content = new ByteArrayContent(form.data);
				content.Headers.TryAddWithoutValidation("Content-Type", form.headers["Content-Type"]);
				HttpResponseMessage reply = client.PostAsync(url, content).GetAwaiter().GetResult();
				response = new Response(reply.Content.ReadAsStringAsync().GetAwaiter().GetResult());
				reply.EnsureSuccessStatusCode();
			}
			catch (Exception e)
			{
				exception = e;
			}
			return NextFrame();
		}

		static IEnumerator NextFrame()
		{
			yield return null;
		}
	}

	public class Response
	{
		public string Text { get; private set; }

		internal Response(string text)
		{
			Text = text;
		}
	}
}
