// Stand-in for the Unity engine: WWW makes a real HTTP GET, or a POST of a url-encoded WWWForm; once
// disposed, it can't be read.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable {
		/// <summary>
		/// The stub gives up on a request after ten seconds and reports the exception message as
		/// error. Unity's WWW has no timeout of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal readonly Task<string> request;
		string failure;
		bool disposed;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			request = Fetch(url, form);
		}

		async Task<string> Fetch(string url, WWWForm form) {
			try {
				HttpResponseMessage response = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string body = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return body;
			} catch (Exception e) {
				failure = e.GetBaseException().Message;
				return string.Empty;
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return Live(isDone ? request.Result : string.Empty); } }
		public string error { get { return Live(isDone ? failure : null); } }
		public void Dispose() { disposed = true; }

		// A disposed request can't be read any more.
		string Live(string value) {
			if (disposed) throw new ObjectDisposedException("WWW");
			return value;
		}
	}
}
