using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// One page of the clan lobby, with the clan the user asked to join (null when none).
	/// </summary>
	public class ClanLobby
	{
		[JsonProperty("cls")]
		public List<ClanSummary> clanSummaries;

		[JsonProperty("tcc")]
		public int totalClanCount;

		[JsonProperty("rjc")]
		public ClanSummary reqeustToJoinClanSummary;
	}
}
