using HRBall.DataModel;
using Valvador.LitJson;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The growth league's grades as a game result reply brings them: each game's grade picks its
	/// icon, and the league grades rise F, C, B, A, S.
	/// </summary>
	public class GrowthLeagueEvaluationGradeTests
	{
		[Fact]
		public void GameGradePicksItsIconAndLeagueGradesRiseFToS()
		{
			var good = JsonMapper.ToObject<GrowthLeagueGameResult>("{\"geg\":\"GOOD\",\"gep\":12}");
			var bad = JsonMapper.ToObject<GrowthLeagueGameResult>("{\"geg\":\"BAD\"}");
			Assert.Equal(12, good.evaluationPoint);
			Assert.Equal("icon_evaluation_01", good.evaluationGrade.GetSpriteName());
			Assert.Equal("icon_evaluation_03", bad.evaluationGrade.GetSpriteName());

			var league = JsonMapper.ToObject<GrowthLeagueResult>("{\"egd\":\"S\"}");
			Assert.Equal(GrowthLeagueEvaluationGrade.S, league.evaluationGrade);
			Assert.True(GrowthLeagueEvaluationGrade.C > GrowthLeagueEvaluationGrade.F);
			Assert.True(league.evaluationGrade > GrowthLeagueEvaluationGrade.A);
		}
	}
}
