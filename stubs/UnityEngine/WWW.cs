// Stand-in for Unity's WWW: a real HTTP GET through the BCL's HttpClient, usable as a coroutine
// yield; text and error once it is done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<string> request;
		public string url { get; private set; }

		public WWW(string url) {
			this.url = url;
			request = http.GetAsync(url).ContinueWith(t => {
				HttpResponseMessage r = t.Result;
				if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
				return r.Content.ReadAsStringAsync().Result;
			});
		}

		public bool isDone { get { return request.IsCompleted; } }
		public float progress { get { return isDone ? 1 : 0; } }
		public string text { get { return isDone && request.Status == TaskStatus.RanToCompletion ? request.Result : ""; } }
		public string error {
			get {
				if (!isDone || request.Status == TaskStatus.RanToCompletion) return null;
				Exception e = request.Exception == null ? null : request.Exception.GetBaseException();
				return e == null ? "cancelled" : e.Message;
			}
		}
	}
}
