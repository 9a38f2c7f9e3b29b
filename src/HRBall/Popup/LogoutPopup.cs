/*
 * Shows a logout popup and returns its state; both show hooks are empty.
 */
using Valvador.NGUI;
using Valvador.UI;
namespace HRBall.Popup
{
	public class LogoutPopup : NGUIPopup
	{
		public PopupState Open ()
		{
			ShowPopup ();
			return state;
		}
		
		protected override void OnFirstShow ()
		{
		}
		
		protected override void OnShow ()
		{

		}
	}
}
