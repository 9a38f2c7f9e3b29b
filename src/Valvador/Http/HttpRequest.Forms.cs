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
	/// How a request failed, as HttpRequest.Error gives it: for the server's error reply, the reply's error code and
	/// message (ErrorResult's "cod" and "msg"; 0 and null when the reply holds none); for a request that got no reply,
	/// code 0 and the transport's exception (InnerException) and its message.
	/// </summary>
	public class HttpRequestError : Exception
	{
		public readonly int code;
		readonly string message;

		public HttpRequestError(int code, string message, Exception transport) : base(message, transport)
		{
			this.code = code;
			this.message = message;
		}

		public override string Message {
			get { return message; }
		}
	}

	/// <summary>
	/// The game server's reply envelope {"success": bool, "code": int, "msg": string, "data": ..., "retry": bool}, as
	/// HttpRequest.Response reads it: a reply that is no such object (or none) is no success; retry is set when the
	/// server asks for the request to be sent again.
	/// </summary>
	public class Response
	{
		public bool success;
		public int code;
		public string msg;
		public bool retry;
		readonly string data;

		public Response(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				return;
			}
			try {
				using (var document = JsonDocument.Parse(text)) {
					var root = document.RootElement;
					JsonElement value;
					if (root.ValueKind != JsonValueKind.Object) {
						return;
					}
					if (root.TryGetProperty("success", out value) && value.ValueKind == JsonValueKind.True) {
						success = true;
					}
					if (root.TryGetProperty("code", out value) && value.ValueKind == JsonValueKind.Number) {
						code = value.GetInt32();
					}
					if (root.TryGetProperty("msg", out value) && value.ValueKind == JsonValueKind.String) {
						msg = value.GetString();
					}
					if (root.TryGetProperty("retry", out value) && value.ValueKind == JsonValueKind.True) {
						retry = true;
					}
					if (root.TryGetProperty("data", out value)) {
						data = value.GetRawText();
					}
				}
			} catch (JsonException) {
			}
		}

		/// <summary>
		/// The envelope's data as T (T's default when there is none).
		/// </summary>
		public T getData<T>()
		{
			return data == null ? default(T) : JsonMapper.ToObject<T>(data);
		}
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
		/// Null unless the request failed (see ResultState for the status class; HttpRequestError for what it holds).
		/// </summary>
		public HttpRequestError Error {
			get {
				if (Exception != null) {
					return new HttpRequestError(0, Exception.Message, Exception);
				}
				if (!IsError) {
					return null;
				}
				var result = HttpApiUtils.GetErrorResult(this);
				return result == null ? new HttpRequestError(0, null, null) : new HttpRequestError(result.code, result.message, null);
			}
		}
		public Response Response { get { return new Response(State.IsFinal() ? ResponseText : null); } }

		/// <summary>
		/// The reply's message (the envelope's "msg"; null when it holds none).
		/// </summary>
		public string messageString { get { return Response.msg; } }

		/// <summary>
		/// The reply's JSON object, or null when there is none.
		/// </summary>
		public Valvador.Data.Json.JObjectWrapper result {
			get {
				try {
					using (var document = JsonDocument.Parse(State.IsFinal() ? ResponseText : string.Empty)) {
						return document.RootElement.ValueKind == JsonValueKind.Object ? new Valvador.Data.Json.JObjectWrapper(document.RootElement.Clone()) : null;
					}
				} catch (JsonException) {
					return null;
				}
			}
		}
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
