using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
	/// <summary>
	/// Confirmation popup for disbanding a clan.
	/// </summary>
	public class ClanBreakupPopup : NGUIPopup
	{
		public PopupState Open()
		{
			return this.ShowPopup();
		}
	}
}
