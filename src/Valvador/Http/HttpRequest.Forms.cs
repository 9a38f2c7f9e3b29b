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
	/// Shorter forms callers use, each onto the members in HttpRequest.cs.
	/// </summary>
	public partial class HttpRequest
	{
		/// <summary>
		/// Null unless the request failed without a reply (see ResultState for the status class).
		/// </summary>
		public string Error {
			get { return Exception == null ? null : Exception.Message; }
		}

		public HttpStatusCode Status {
			get { return (HttpStatusCode)StatusCode; }
		}

		public string Text {
			get { return ResponseText; }
		}

		public T GetObject<T>()
		{
			return ResponseJson<T>();
		}
	}
}
