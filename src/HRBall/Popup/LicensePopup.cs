/*
 * A popup with no content logic. Open only shows it and returns its state.
 */
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
	public class LicensePopup : NGUIPopup
	{
		public PopupState Open ()
		{
			return ShowPopup ();
		}
	}
}
