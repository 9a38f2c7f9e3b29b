using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// Names and art of an item: the file names are looked up in the local asset bundles first,
	/// the URLs are the download fallback.
	/// </summary>
	public class ItemResourceInfo
	{
		[JsonProperty("ity")]
		public int itemType;

		[JsonProperty("nmj")]
		public string itemNameJp;

		[JsonProperty("dsc")]
		public string description;

		[JsonProperty("isf")]
		public string imageSmallFileName;

		[JsonProperty("isu")]
		public string imageSmallUrl;

		[JsonProperty("ibf")]
		public string imageBigFileName;

		[JsonProperty("ibu")]
		public string imageBigUrl;
	}
}
