using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// The reply to a scenario retry: the slot played again (its number and its scenarios as they stand
	/// now) and what the retry used up.
	/// </summary>
	public class ScenarioSelectClearedSlotInfo
	{
		public int slot;
		[JsonProperty("sds")]
		public List<ScenarioData> scenarioDatas;
		public Use use;

		/// <summary>The balls and ball charge tickets the retry used.</summary>
		public class Use
		{
			public int ball;
			public int ball_charge_ticket;
		}
	}
}
