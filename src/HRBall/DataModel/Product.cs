using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A product of the shops: the item sold, its price in paymentType, and the extra amounts a
	/// bonus or event adds. iapProductId is set for products bought through the store.
	/// </summary>
	public class Product
	{
		[JsonProperty("id")]
		public int id;

		[JsonProperty("itm")]
		public Item item;

		[JsonProperty("ptp")]
		public Currency paymentType;

		[JsonProperty("opr")]
		public int originalPrice;

		[JsonProperty("oam")]
		public int originalAmount;

		[JsonProperty("isf")]
		public string imageSmallFileName;

		[JsonProperty("iap")]
		public string iapProductId;

		[JsonProperty("cit")]
		public CommonItem commonItemType;

		[JsonProperty("bap")]
		public bool bonusApplied;

		[JsonProperty("bea")]
		public int bonusExtraItemAmount;

		[JsonProperty("eap")]
		public bool eventApplied;

		[JsonProperty("eea")]
		public int eventExtraItemAmount;
	}
}
