/*
 * Shows the player cards of two special attendance players, before and after, looking each one up
 * by its origin ID, then shows the popup and returns its state.
 */
using Valvador.UI;
using Valvador.NGUI;
using UnityEngine;
using HRBall.Components;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public class AttendanceHoldPopup : NGUIPopup
	{
		public AttendanceHoldPopup() : base()
		{
		}

		public Valvador.UI.PopupState Open(SpecialAttendancePlayer beforePlayer, SpecialAttendancePlayer afterPlayer)
		{
			Find<PlayerCardSlot>("Before").OnDataChange(CommonData.FindPlayerOrigin(beforePlayer.playerOriginId));
			Find<PlayerCardSlot>("After").OnDataChange(CommonData.FindPlayerOrigin(afterPlayer.playerOriginId));

			return ShowPopup();
		}

	}
}
