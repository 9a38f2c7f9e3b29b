using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// A player's main skill: its type id (a key of PropertyData.mainSkillPropertyData), grade and
	/// the experience gathered toward the next grade.
	/// </summary>
	public class MainSkill
	{
		[JsonProperty("id")]
		public int id;

		[JsonProperty("grd")]
		public MainSkillGrade grade;

		[JsonProperty("exp")]
		public int exp;
	}
}
