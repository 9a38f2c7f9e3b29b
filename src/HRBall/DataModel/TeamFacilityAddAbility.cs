/*
 * Values encode the group in the thousands and the level in the last digit: 1001 to 1005 are
 * fielder levels 1 to 5, and 2001 to 2005 are pitcher levels, so PITCHER_LEVEL3 is 2003.
 */
namespace HRBall.DataModel
{
    public enum TeamFacilityAddAbility
    {
        FIELDER_LEVEL1  = 1001,
        FIELDER_LEVEL2  = 1002,
        FIELDER_LEVEL3  = 1003,
        FIELDER_LEVEL4  = 1004,
        FIELDER_LEVEL5  = 1005,          

        PITCHER_LEVEL1  = 2001,
        PITCHER_LEVEL2  = 2002,
        PITCHER_LEVEL3  = 2003,
        PITCHER_LEVEL4  = 2004,
        PITCHER_LEVEL5  = 2005,        
    }
}
