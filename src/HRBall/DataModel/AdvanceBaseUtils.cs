/*
 * Sorts AdvanceBase codes into outs and advances by checking membership in two fixed arrays. IsOut
 * and IsAdvance each do a linear Array.IndexOf lookup, so a code that is in neither array returns
 * false from both.
 */
using System;

using HRBall.DataModel;

namespace HRBall.DataModel
{
	public static class AdvanceBaseUtils
	{
		public static readonly AdvanceBase[] AllOuts = { AdvanceBase.ABO, AdvanceBase.RBO, AdvanceBase.RTO, AdvanceBase.AO, AdvanceBase.CS, AdvanceBase.TUO, AdvanceBase.XBO, AdvanceBase.PK, };
		public static readonly AdvanceBase[] AllAdvances = { AdvanceBase.H, AdvanceBase.B, AdvanceBase.E, AdvanceBase.TE, AdvanceBase.SB, AdvanceBase.AB, AdvanceBase.TU, AdvanceBase.XB, };

		public static bool IsOut(this AdvanceBase code)
		{
			return Array.IndexOf(AllOuts, code)>=0;
		}
		public static bool IsAdvance(this AdvanceBase code)
		{
			return Array.IndexOf(AllAdvances, code)>=0;
		}
	}
}
