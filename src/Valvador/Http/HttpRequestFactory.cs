using System;
using System.Collections.Generic;
using UnityEngine;
using Valvador.Data;

namespace Valvador.Http
{
	/// <summary>
	/// Makes every request the game sends: the platform's request class, the headers set for the
	/// host, and whatever the OnOpenRequest listeners add (e.g. a signature).
	/// </summary>
	public static class HttpRequestFactory
	{
		static readonly Dictionary<string, Dictionary<string, string>> hostHeaders = new Dictionary<string, Dictionary<string, string>>();

		public static event Action<HttpRequest> OnOpenRequest;

		/// <summary>
		/// Sends the header with every later request to hostName (the URI's host).
		/// </summary>
		public static void SetHeader(string hostName, string name, string value)
		{
			Dictionary<string, string> headers;
			if (!hostHeaders.TryGetValue(hostName, out headers)) {
				hostHeaders[hostName] = headers = new Dictionary<string, string>();
			}
			headers[name] = value;
		}

		public static Dictionary<string, string> GetHeaders(Uri uri)
		{
			Dictionary<string, string> headers;
			return hostHeaders.TryGetValue(uri.Host, out headers) ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
		}

		public static HttpRequest Open(string method, string url)
		{
			return Open(method, new Uri(url), null);
		}

		/// <summary>
		/// tag is kept as the request's Tag; DataSource passes the data path the reply belongs to.
		/// </summary>
		public static HttpRequest Open(string method, Uri uri, string tag)
		{
			var request = Application.platform == RuntimePlatform.Android ? new AndroidHttpRequest(method, uri) : new HttpRequest(method, uri);
			request.Tag = tag;
			foreach (var header in GetHeaders(uri)) {
				request.SetHeader(header.Key, header.Value);
			}
			if (OnOpenRequest != null) {
				OnOpenRequest(request);
			}
			return request;
		}

		/// <summary>
		/// A GET of an API path on the DataSource's REST host.
		/// </summary>
		public static HttpRequest CreateApiGetRequest(string apiPath)
		{
			return Open("GET", DataSource.Instance.ToApiUri(apiPath), null);
		}
	}
}
