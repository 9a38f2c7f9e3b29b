/*
 * Special attendance states, with NONE as value 0.
 */
namespace HRBall.DataModel
{
	public enum SpecialAttendanceStatus
	{
		NONE,
		OPEN,
		NEW
	}
}
