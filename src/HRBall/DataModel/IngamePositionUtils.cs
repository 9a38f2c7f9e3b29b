/*
 * Converts a lineup position into the matching in-game position by name, with one case for each
 * listed position.
 */
namespace HRBall.DataModel
{
    public static class IngamePositionUtils
    {
        public static IngamePosition FromLineupPosition(LineupPosition position)
        {
            switch (position)
            {
                case LineupPosition.C:
                    return IngamePosition.C;
                case LineupPosition.B1:
                    return IngamePosition.B1;
                case LineupPosition.B2:
                    return IngamePosition.B2;
                case LineupPosition.B3:
                    return IngamePosition.B3;
                case LineupPosition.SS:
                    return IngamePosition.SS;
                case LineupPosition.LF:
                    return IngamePosition.LF;
                case LineupPosition.CF:
                    return IngamePosition.CF;
                case LineupPosition.RF:
                    return IngamePosition.RF;
                case LineupPosition.DH:
                    return IngamePosition.DH;
                // Any value not listed above falls back to IngamePosition.P, so an unmatched
                // lineup position is treated as the pitcher.
                default:
                    return IngamePosition.P;
            }
        }
    }
}
