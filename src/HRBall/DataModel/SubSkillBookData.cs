using HRBall.DataModel;
using System.Collections.Generic;

namespace HRBall.DataModel {
	/// <summary>
	/// Sub-skill book items and combine rules, keyed by grade or result.
	/// </summary>
	public class SubSkillBookData {
		public Dictionary<SubSkillBookGrade, Item> subSkillBooks;
		public Dictionary<SubSkillBookGrade, SubSkillBookCombineMaterial> subSkillBookCombineMaterials;
		/// <summary>
		/// The condition for each combine result is a single integer.
		/// </summary>
		public Dictionary<SubSkillBookCombineResult, int> subSkillCombineResultCondition;
		/// <summary>
		/// The grade the user last picked; the skill tab reopens on it.
		/// </summary>
		public SubSkillBookGrade lastSelectedBookGrade;
	}
}
