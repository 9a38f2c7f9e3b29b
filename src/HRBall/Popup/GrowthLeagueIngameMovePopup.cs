namespace HRBall.Popup
{
	using Valvador.NGUI;
	using Valvador.UI;

	/// <summary>
	/// The notice that the growth league moves into the user's game: its message, with the sound of the change
	/// of phase given by the caller.
	/// </summary>
	public class GrowthLeagueIngameMovePopup : NGUIPopup
	{
		public PopupState Open(string message, string soundKey)
		{
			Find<UILabel>("Message").text = message;
			SoundManager.Instance.PlaySoundByKey(soundKey);
			return ShowPopup();
		}
	}
}
