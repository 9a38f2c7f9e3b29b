using System.Text.Json;
using Valvador.LitJson;

namespace Valvador.Data.Json
{
	/// <summary>
	/// A reply's JSON object read by key, as HttpRequest.result gives it (the game server's envelope: "code", "msg",
	/// "data"). A key that is missing or of another kind reads as 0, null or T's default.
	/// </summary>
	public class JObjectWrapper
	{
		readonly JsonElement root;

		public JObjectWrapper(JsonElement root)
		{
			this.root = root;
		}

		public int GetInt(string key)
		{
			JsonElement value;
			return root.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
		}

		public string GetString(string key)
		{
			JsonElement value;
			return root.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
		}

		public T Get<T>(string key)
		{
			JsonElement value;
			return root.TryGetProperty(key, out value) && value.ValueKind != JsonValueKind.Null ? JsonMapper.ToObject<T>(value.GetRawText()) : default(T);
		}
	}
}
