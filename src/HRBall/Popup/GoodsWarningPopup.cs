using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
	/// <summary>
	/// The diamond shop's purchase notes; its text is in the prefab.
	/// </summary>
	public class GoodsWarningPopup : NGUIPopup
	{
		/// <summary>
		/// Shows the popup and returns its state.
		/// </summary>
		public PopupState Open()
		{
			base.ShowPopup();
			return this.state;
		}
	}
}
