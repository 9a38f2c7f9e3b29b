/*
 * Checks two lookups of PropertyData parsed from a small JSON sample: limit-break points by player
 * grade, and the ability grade taken from min/max ranges.
 */
using HRBall.DataModel;
using Valvador.LitJson;
using Xunit;

namespace HRBall.Tests
{
	public class PropertyDataTests
	{
		/// <summary>
		/// RARE has a material point of 10 and HERO 40; the grade ranges are S from 500 up, A from
		/// 400 to 499, and B up to 399.
		/// </summary>
		static readonly PropertyData data = JsonMapper.ToObject<PropertyData>(
			"{\"lbm\":{\"RARE\":{\"mpt\":10},\"HERO\":{\"mpt\":40}}," +
			"\"agr\":[{\"grd\":\"S\",\"min\":500},{\"grd\":\"A\",\"min\":400,\"max\":499},{\"grd\":\"B\",\"max\":399}]}");

		[Fact]
		public void LimitBreakPointAddsHalfTheMaterialPerBreak()
		{
			Assert.Equal(10, data.GetLimitBreakPoint(PlayerGrade.RARE, 0));
			// Each break adds half of 10: 10 + 3 × 5 = 25. For HERO, 40 + 1 × 20 = 60.
			Assert.Equal(25, data.GetLimitBreakPoint(PlayerGrade.RARE, 3));
			Assert.Equal(60, data.GetLimitBreakPoint(PlayerGrade.HERO, 1));
		}

		[Fact]
		public void AbilityGradeIsTheFirstRangeHoldingTheAbility()
		{
			// 720 falls in S's open range, 400 in A's lower edge, and 12 in B's range, which has
			// no minimum.
			Assert.Equal("S", data.GetAbilityGrade(720));
			Assert.Equal("A", data.GetAbilityGrade(400));
			Assert.Equal("B", data.GetAbilityGrade(12));
		}
	}
}
