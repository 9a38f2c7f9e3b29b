using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A member of a clan. The dates are epoch milliseconds (UTC).
	/// </summary>
	public class ClanMember
	{
		[JsonProperty("uid")]
		public long userId;
		[JsonProperty("nme")]
		public string name;
		[JsonProperty("cpt")]
		public ClanPosition clanPosition;
		[JsonProperty("pft")]
		public TeamOrigin preferedTeam;
		[JsonProperty("tlv")]
		public int teamLevel;
		[JsonProperty("tpw")]
		public int teamPower;
		[JsonProperty("tad")]
		public int totalAttendance;
		[JsonProperty("jnd")]
		public long joinedDtm;
		[JsonProperty("lvd")]
		public long leaveDtm;
	}
}
