/*
 * Extension method that lets a parts type be written as type.GetPartsName(); the text comes from
 * TextAttribute.GetText.
 */
namespace HRBall.DataModel
{
    public static class TeamFacilityPartsTypeUtils
    {

        public static string GetPartsName(this TeamFacilityPartsType type)
        {
            return TextAttribute.GetText(type);
        }
    }
}
