using System.Runtime.CompilerServices;

namespace HRBall.DataModel
{
	/// <summary>
	/// Letter grades S through F take values 0 to 6, and NONE is 7.
	/// </summary>
	public enum PositionGrade
	{
		S, A, B, C, D, E, F, NONE
	}
}
