/*
 * Describes a team facility by slot number, type and level, plus an array of team names, all
 * mapped to short JSON keys.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class FriendAssistReport
	{
		[JsonProperty ("tfs")]
		public int teamFacilitySlot;
		[JsonProperty ("typ")]
		public TeamFacilityType type;
		[JsonProperty ("lvl")]
		public int level;
		[JsonProperty ("tns")]
		public string[] teamNames;
	}
}
