/*
 * Enumerates three team categories, MY, FRIEND and OTHER, valued 0, 1 and 2.
 */
namespace HRBall.DataModel
{
    public enum TeamInfoType
    {
        MY,
        FRIEND,
        OTHER,
    }
}
