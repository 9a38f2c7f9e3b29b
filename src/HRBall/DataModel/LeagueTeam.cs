using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A league team's name, preferred team and standing.
	/// </summary>
	public class LeagueTeam
	{
		[JsonProperty("tid")]
		public long teamId;
		[JsonProperty("tnm")]
		public string teamName;
		[JsonProperty("pft")]
		public TeamOrigin preferedTeam;
		[JsonProperty("rnk")]
		public int rank;
		[JsonProperty("win")]
		public int win;
		[JsonProperty("los")]
		public int loss;
		[JsonProperty("drw")]
		public int draw;
	}
}
