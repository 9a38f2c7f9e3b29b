/*
 * Fills a localized message with a player's name, looked up by origin ID and wrapped in a white
 * NGUI color tag, and shows the popup.
 */
using Valvador.UI;
using Valvador.NGUI;
using UnityEngine;

namespace HRBall.Popup
{
	public class AttendanceRecruitPopup : NGUIPopup
	{
		public AttendanceRecruitPopup() : base()
		{
		}

		public Valvador.UI.PopupState Open(long playerOriginId)
		{
			string blank = "[FFFFFF]" + CommonData.FindPlayerOrigin(playerOriginId).name + "[-]";
			Find<UILabel>("Des").text = string.Format(Localization.Get("dailySpecial_scoutConfirm_text01"), blank);
			
			return ShowPopup();
		}
	}
}
