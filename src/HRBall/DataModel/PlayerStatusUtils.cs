/*
 * Tells whether a player in a given status can be a main player.
 */
namespace HRBall.DataModel
{
    public static class PlayerStatusUtils
    {
        public static bool CanBeMainPlayer(this PlayerStatus status)
        {
            // Only these four statuses return false; any other value, including ones not named
            // here, returns true.
            switch (status) {
            case PlayerStatus.TRADE_REGISTERED:
            case PlayerStatus.TRADE_CONFIRM_WAIT:
            case PlayerStatus.SPECIAL_ATTENDANCE_CONFIRM_WAIT:
            case PlayerStatus.BEFORE_CREATED:
                return false;
            }
            return true;
        }
    }
}
