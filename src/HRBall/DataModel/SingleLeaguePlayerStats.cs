using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// League totals of one player of a single league team. rank is set by the client when it
	/// orders a stat list.
	/// </summary>
	public class SingleLeaguePlayerStats : LeaguePlayerStats
	{
		[JsonProperty("tid")]
		public long teamId;

		[JsonProperty("poi")]
		public long playerOriginId;

		[JsonIgnore]
		public int rank;
	}
}
