/*
 * Each value equals its level number, 1 to 5.
 */
namespace HRBall.DataModel
{
    public enum TeamFacilityLevel
    {
        LEVEL1 = 1,
        LEVEL2 = 2,
        LEVEL3 = 3,
        LEVEL4 = 4,
        LEVEL5 = 5
    }
}
