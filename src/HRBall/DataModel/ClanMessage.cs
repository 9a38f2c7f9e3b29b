using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A message on a clan's board; createdDtm is epoch milliseconds (UTC).
	/// </summary>
	public class ClanMessage
	{
		[JsonProperty("id")]
		public long id;
		[JsonProperty("rui")]
		public long registeredUserId;
		[JsonProperty("run")]
		public string registeredUserName;
		[JsonProperty("msg")]
		public string message;
		[JsonProperty("ctd")]
		public long createdDtm;
	}
}
