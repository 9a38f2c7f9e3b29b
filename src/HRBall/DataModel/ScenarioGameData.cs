using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// The reply to a scenario game start: the match, the plate appearances the scenario sets
	/// (with their goals and texts), the start parameters and the user's side. It is also the
	/// parameter the loading scene passes to the scenario view.
	/// </summary>
	public class ScenarioGameData
	{
		[JsonProperty("igm")]
		public SimpleIngame ingame;

		[JsonProperty("spo")]
		public List<ScenarioPaOrigin> scenarioPaOrigins;

		[JsonProperty("prm")]
		public ScenarioGameStartParam param;

		[JsonProperty("myt")]
		public HomeAway myTeam;
	}
}
