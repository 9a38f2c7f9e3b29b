using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A sub skill set in one of a player's slots. id is a key of PropertyData.subSkillPropertyData;
	/// grade starts at 1.
	/// </summary>
	public class SubSkill
	{
		[JsonProperty("id")]
		public int id;

		[JsonProperty("slt")]
		public int slot;

		[JsonProperty("grd")]
		public int grade;
	}
}
