namespace HRBall.Popup
{
	using Valvador.NGUI;
	using Valvador.UI;
	using HRBall.DataModel;

	/// <summary>
	/// The result of a growth league game played from its ready popup: the player's evaluation grade and
	/// points. The result carries the game's start data (leagueStartData).
	/// </summary>
	public class GrowthLeaguePlayResultPopup : NGUIPopup
	{
		private GrowthLeagueGameResult playResult;

		public PopupState Open(GrowthLeagueGameResult playResult)
		{
			this.playResult = playResult;

			Find<UILabel>("Result/Grade").text = playResult.evaluationGrade.ToString();
			Find<UILabel>("Result/Point").text = string.Format("{0:#,##0}", playResult.evaluationPoint);

			return ShowPopup();
		}
	}
}
