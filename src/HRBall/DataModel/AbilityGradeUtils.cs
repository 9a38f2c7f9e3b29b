/*
 * Adds a GetText extension to AbilityGrade values that returns whatever TextAttribute.GetText
 * yields for the value.
 */
namespace HRBall.DataModel
{
    public static class AbilityGradeUtils
    {
        public static string GetText(this AbilityGrade abilityGrade)
        {
            return TextAttribute.GetText(abilityGrade);
        }
    }
}
