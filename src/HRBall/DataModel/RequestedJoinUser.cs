using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A user asking to join the clan; requestedJoinDtm is epoch milliseconds (UTC).
	/// </summary>
	public class RequestedJoinUser
	{
		[JsonProperty("id")]
		public long id;

		[JsonProperty("nme")]
		public string name;

		[JsonProperty("pft")]
		public TeamOrigin preferedTeam;

		[JsonProperty("tlv")]
		public int teamLevel;

		[JsonProperty("tpw")]
		public int teamPower;

		[JsonProperty("rjd")]
		public long requestedJoinDtm;
	}
}
