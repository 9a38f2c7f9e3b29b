using Valvador.LitJson;

namespace HRBall.DataModel
{
	/// <summary>
	/// What combining sub skill books of one grade costs: books used and gold.
	/// </summary>
	public class SubSkillBookCombineMaterial
	{
		[JsonProperty("mct")]
		public int materialCount;

		[JsonProperty("gld")]
		public int useGold;
	}
}
