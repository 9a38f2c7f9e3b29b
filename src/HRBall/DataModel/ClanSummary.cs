using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A clan as the lobby lists it. createdDtm is epoch milliseconds (UTC); autoJoinExecuted is
	/// set when a join request was accepted without the master.
	/// </summary>
	public class ClanSummary
	{
		[JsonProperty("id")]
		public long id;

		[JsonProperty("nme")]
		public string name;

		[JsonProperty("itd")]
		public string introduce;

		[JsonProperty("msn")]
		public string masterName;

		[JsonProperty("pft")]
		public TeamOrigin preferedTeam;

		[JsonProperty("mct")]
		public int memberCount;

		[JsonProperty("ctd")]
		public long createdDtm;

		[JsonProperty("ajt")]
		public bool autoJoinExecuted;
	}
}
