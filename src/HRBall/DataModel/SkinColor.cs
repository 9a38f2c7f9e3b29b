/*
 * Skin colours, with explicit values 0 to 2.
 */
namespace HRBall.DataModel
{
    public enum SkinColor
    {
        WHITE   = 0,
        YELLOW  = 1,
        BLACK   = 2
    }
}
