using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// An item given, owned or sold: what kind it is, how many, and its art and names. itemType is
	/// the server's kind name ("ASSET", "TICKET" ...), compared as text by the callers.
	/// </summary>
	public class Item
	{
		[JsonProperty("id")]
		public int id;

		[JsonProperty("uii")]
		public long userItemId;

		[JsonProperty("ity")]
		public string itemType;

		[JsonProperty("amt")]
		public int amount;

		[JsonProperty("irs")]
		public ItemResourceInfo resourceInfo;

		/// <summary>A start param's item slot ({data, index}): the item chosen, and its index.</summary>
		[JsonProperty("data")]
		public Item data;

		[JsonProperty("index")]
		public int index;
	}
}
