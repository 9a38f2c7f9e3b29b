using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Popup
{
	/// <summary>
	/// Popup shown when clan creation fails.
	/// </summary>
	public class ClanCreateErrorPopup : NGUIPopup
	{
		//Methods
		
		public PopupState Open()
		{
			return this.ShowPopup ();
		}
	}
}
