namespace HRBall.DataModel {
	/// <summary>
	/// The reply to a sub-skill book combine: the books left, the result and grade, and the user after it.
	/// </summary>
	public class CombineResponse {
		public SubSkillBookData subSkillBookData;
		public SubSkillBookCombineResult subSkillBookCombineResult;
		public SubSkillBookGrade subSkillBookGrade;
		public User user;
	}
}
