/*
 * Shows a large player card and activates the effect node for the player's grade.
 */
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Http;
using Valvador.Data;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Popup
{
	public class AttendanceSpecialCardPopup : NGUIPopup
	{
		private bool isReceive;

		public AttendanceSpecialCardPopup() : base()
		{
		}
				
		public Valvador.UI.PopupState Open(PlayerOrigin player, bool isReceive)
		{
			this.isReceive = isReceive;
			
			TextureStyles.LargePlayerCard(Find<UITexture>("Card"), player);
            Find("Effect/{0}", PlayerGradeUtils.GetEffectGrade(player.grade)).SetActive(true);

			return ShowPopup();
		}
		
		protected override void OnResult(PopupResults result)
		{
			// Only an OK on a popup opened with isReceive starts the receive coroutine by name,
			// and that path skips the base result handling. Any other result goes to the base.
			if (result == PopupResults.OK && isReceive)
			{
				StartCoroutine("PostSpecialAttendanceReceive");
			}
			else
			{
				base.OnResult(result);
			}
		}
	}
}
