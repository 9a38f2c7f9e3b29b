using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// One team's row of the single league standings. teamName, rank and gb (games behind the
	/// leader) are filled in by the client when it ranks the rows.
	/// </summary>
	public class SingleLeagueTeamStats
	{
		[JsonProperty("tid")]
		public long teamId;
		[JsonProperty("g")]
		public int g;
		[JsonProperty("w")]
		public int w;
		[JsonProperty("l")]
		public int l;
		[JsonProperty("d")]
		public int d;
		[JsonProperty("wr")]
		public double wr;
		[JsonProperty("r")]
		public int r;
		[JsonProperty("ra")]
		public int ra;
		[JsonProperty("hr")]
		public int hr;
		[JsonProperty("sb")]
		public int sb;
		[JsonProperty("ba")]
		public double ba;
		[JsonProperty("era")]
		public double era;

		[JsonIgnore]
		public string teamName;
		[JsonIgnore]
		public int rank;
		[JsonIgnore]
		public double gb;
	}
}
