/*
 * Pitching forms; NULL holds value 0, so an unset PitchForm reads as NULL rather than OVER.
 */
namespace HRBall.DataModel
{
    public enum PitchForm
    {
        NULL,
        OVER,
        SIDE,
        UNDER
    }
}
