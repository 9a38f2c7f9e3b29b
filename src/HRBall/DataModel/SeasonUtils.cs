/*
 * Extension methods on Season that forward to attribute lookups. GetYear and GetSeason return 0
 * for a member without a YearAttribute.
 */
namespace HRBall.DataModel
{
    public static class SeasonUtils
    {
        public static string GetText(this Season season)
        {
            return TextAttribute.GetText(season);
        }

        public static int GetYear(this Season season)
        {
            return YearAttribute.GetYear(season);
        }

        public static int GetSeason(this Season season)
        {
            return YearAttribute.GetSeason(season);
        }
    }
}
