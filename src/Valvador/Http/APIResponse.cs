using System.Collections.Generic;

namespace Valvador.Http
{
	/// <summary>
	/// A reply in the game server's envelope (see Response) with its data as T in result.
	/// </summary>
	public class APIResponse<T>
	{
		public bool success;
		public int code;
		public string msg;
		public bool retry;
		public T result;
	}

	/// <summary>
	/// Reads a reply's text into an APIResponse.
	/// </summary>
	public static class APIResponseParser
	{
		public static APIResponse<List<T>> ParseList<T>(string text)
		{
			return ParseData<List<T>>(text);
		}

		public static APIResponse<T> ParseData<T>(string text)
		{
			var envelope = new Response(text);
			return new APIResponse<T> { success = envelope.success, code = envelope.code, msg = envelope.msg, retry = envelope.retry, result = envelope.getData<T>() };
		}
	}
}
