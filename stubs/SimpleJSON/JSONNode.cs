// Stands in for SimpleJSON, the JSON reader the game uses for the sign-in SDK's answers and the login
// responses: JSONNode and JSON.Parse, with the parsing handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON value. A key that is not there gives an empty node (Value "", AsInt 0), not null.
	/// </summary>
	public partial class JSONNode
	{
		internal readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		/// <summary>
		/// Parses JSON text; empty or unreadable text gives an empty node.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return new JSONNode(null);
			try
			{
				return new JSONNode(JsonNode.Parse(aJSON));
			}
			catch (JsonException)
			{
				return new JSONNode(null);
			}
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonNode child = null;
				if (node is JsonObject obj)
					obj.TryGetPropertyValue(aKey, out child);
				return new JSONNode(child);
			}
		}

		/// <summary>
		/// The text of a string, number or bool; "" for a missing value, null, an object or an array.
		/// </summary>
		public string Value
		{
			get
			{
				if (node is JsonValue v)
					return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>()
						: v.GetValueKind() == JsonValueKind.Null ? "" : v.ToJsonString();
				return "";
			}
		}

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		/// <summary>
		/// The node as JSON text; "" for a missing value.
		/// </summary>
		public override string ToString()
		{
			return node == null ? "" : node.ToJsonString();
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}
	}

	/// <summary>
	/// The static entry point of the reader.
	/// </summary>
	public static partial class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
