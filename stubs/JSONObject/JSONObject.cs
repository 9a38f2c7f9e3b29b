// Stands in for the JSONObject library (a JSON tree class with a Type, an indexer and a list of
// children) that SingleLeagueTopRankingPopup reads; the parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json.Nodes;

/// <summary>
/// A JSON value as a tree. A key that is not there gives null.
/// </summary>
public partial class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	/// <summary>
	/// The children: an array's elements or an object's values, in order.
	/// </summary>
	public List<JSONObject> list = new List<JSONObject>();

	readonly Dictionary<string, JSONObject> fields = new Dictionary<string, JSONObject>();

	public JSONObject(Type t)
	{
	}

	/// <summary>
	/// Parses JSON text.
	/// </summary>
	public JSONObject(string str) : this(JsonNode.Parse(str))
	{
	}

	JSONObject(JsonNode node)
	{
		if (node is JsonObject obj)
		{
			foreach (KeyValuePair<string, JsonNode> kv in obj)
			{
				JSONObject child = new JSONObject(kv.Value);
				fields[kv.Key] = child;
				list.Add(child);
			}
		}
		else if (node is JsonArray arr)
		{
			foreach (JsonNode item in arr)
				list.Add(new JSONObject(item));
		}
	}

	public JSONObject this[string key]
	{
		get
		{
			JSONObject child;
			return fields.TryGetValue(key, out child) ? child : null;
		}
	}
}
