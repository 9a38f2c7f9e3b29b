/*
 * Player states for special attendance.
 */
namespace HRBall.DataModel
{
	public enum SpecialAttendancePlayerStatus
	{
		CLOSE,
		OPEN,
		HOLD,
		HOLD_CLOSE
	}
}
