using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A present in the gift box: the item, the sender's message and when it expires
	/// (DateTime.MinValue: never). commonItemType tells which common item a COMMON_ITEM gift is.
	/// </summary>
	public class Gift
	{
		/// <summary>
		/// The item type whose gifts are received together from the cube tab.
		/// </summary>
		public const string CUBE = "CUBE";

		[JsonProperty("id")]
		public long id;

		[JsonProperty("itm")]
		public Item item;

		[JsonProperty("msg")]
		public string message;

		[JsonProperty("exd")]
		public DateTime expireDtm;

		[JsonProperty("cit")]
		public CommonItem commonItemType;
	}
}
