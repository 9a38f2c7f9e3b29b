using System;
using System.Text;
using System.Text.Json;
using Valvador.Data;
using Valvador.LitJson;

namespace Valvador.Http
{
	/// <summary>
	/// HTTP status codes by name; other codes are cast from their number.
	/// </summary>
	public enum HttpStatusCode
	{
		OK = 200
	}

	/// <summary>
	/// The shorter forms callers use, each onto the members in HttpRequest.cs.
	/// </summary>
	public partial class HttpRequest
	{
		public enum RequestType
		{
			GET,
			POST,
			PUT,
			DELETE
		}

		KeyValueList parameters;

		/// <summary>
		/// A GET of url; a path without scheme is an API path on the DataSource's REST host.
		/// </summary>
		public HttpRequest(string url) : this("GET", ToUri(url))
		{
		}

		/// <summary>
		/// token goes in the Authorization header.
		/// </summary>
		public HttpRequest(string token, string path, RequestType type) : this(type.ToString(), ToUri(path))
		{
			SetHeader("Authorization", token);
		}

		static Uri ToUri(string url)
		{
			if (string.IsNullOrEmpty(url)) {
				return null;
			}
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http") ? uri : DataSource.Instance.ToApiUri("/" + url.TrimStart('/'));
		}

		/// <summary>
		/// Parameters go in the query of a GET and as a JSON table in the body of other methods.
		/// </summary>
		public void AddParam(object name, object value)
		{
			(parameters = parameters ?? new KeyValueList()).Add(Convert.ToString(name), value);
		}

		public void AddData(string name, string value) { AddParam(name, value); }
		public void SetRequestParam(string name, object value) { AddParam(name, value); }

		/// <summary>
		/// Adds a request header.
		/// </summary>
		public void Add(string name, string value) { SetHeader(name, value); }

		/// <summary>
		/// Moves the parameters into the URI or the body, once, at Send.
		/// </summary>
		byte[] TakeParameters(byte[] data, ref string contentType)
		{
			if (parameters == null || parameters.Count == 0 || data != null) {
				return data;
			}
			var list = parameters;
			parameters = null;
			if (Method == "GET") {
				Uri = new Uri(Url + (Uri.Query.Length > 0 ? "&" : "?") + list.ToQuery());
				return null;
			}
			contentType = "application/json";
			return Encoding.UTF8.GetBytes(JsonMapper.ToJson(list.ToHashtable()));
		}

		/// <summary>
		/// Null unless the request failed without a reply (see ResultState for the status class).
		/// </summary>
		public Exception Error { get { return Exception; } }
		public HttpStatusCode Status { get { return (HttpStatusCode)StatusCode; } }
		public string Text { get { return ResponseText; } }
		public bool IsError { get { return State.IsFinal() && !ResultState.IsOK(); } }
		public bool IsSuccess { get { return ResultState.IsOK(); } }
		public bool IsSucceeded { get { return ResultState.IsOK(); } }
		public bool IsDone { get { return State.IsFinal(); } }
		public float Progress { get { return ExpectedResponseLength > 0 ? (float)TotalRead / ExpectedResponseLength : 0f; } }

		public T GetObject<T>() { return ResponseJson<T>(); }
		public T Deserialize<T>() { return ResponseJson<T>(); }
		public T RetrieveResults<T>() { return ResponseJson<T>(); }
		public T GetResult<T>() { return ResponseJson<T>(); }

		/// <summary>
		/// The member key of the reply object, as T.
		/// </summary>
		public T DictPrm<T>(string key)
		{
			using (var document = JsonDocument.Parse(ResponseText)) {
				return JsonMapper.ToObject<T>(document.RootElement.GetProperty(key).GetRawText());
			}
		}
	}
}
