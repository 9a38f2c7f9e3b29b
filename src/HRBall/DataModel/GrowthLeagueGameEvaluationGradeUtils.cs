/*
 * Gets a grade's sprite name by passing it to TextAttribute.GetText.
 */
namespace HRBall.DataModel
{
	public static class GrowthLeagueGameEvaluationGradeUtils
	{
		public static string GetSpriteName (this GrowthLeagueGameEvaluationGrade grade)
		{
			return TextAttribute.GetText(grade);
		}
	}
}
