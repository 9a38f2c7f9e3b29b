using Valvador.NGUI;

namespace HRBall.Popup {
	/// <summary>
	/// A list of characters; a league game's start closes it when it is open.
	/// </summary>
	public class CharacterListPopup : NGUIPopup {

	}
}
