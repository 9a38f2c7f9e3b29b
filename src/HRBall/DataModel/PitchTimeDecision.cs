/*
 * Pitch timing grades with values rising from AUTO (0) to PERFECT (3).
 */
namespace HRBall.DataModel
{
    public enum PitchTimeDecision
    {
        AUTO,
        NORMAL,
        GOOD,
        PERFECT
    }
}
