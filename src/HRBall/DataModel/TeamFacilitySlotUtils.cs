/*
 * IsBatter compares enum values, so it is true only for slots numbered from BATTER1 to BATTER10
 * inclusive.
 */
namespace HRBall.DataModel
{
    public static class TeamFacilitySlotUtils
    {

        public static bool IsBatter(this TeamFacilitySlot code)
        {
            if (code >= TeamFacilitySlot.BATTER1 && code <= TeamFacilitySlot.BATTER10)
                return true;
            return false;
        }
    }
}
