/*
 * Maintenance notice showing the server's message, the start and end times, and a two-frame
 * character animation. Open renders the result after showing the popup, then resizes the message
 * collider to fit the new text. It then starts the animation loop by name.
 */
using Valvador.UI;
using HRBall.DataModel;
using System.Collections;
using UnityEngine;
using Valvador.NGUI;
using Valvador.Resource;

namespace HRBall.Popup
{
	public class MaintenancePopup : NGUIPopup
	{
		public PopupState Open (ErrorResult result)
		{
			ShowPopup ();
			RenderPopup (result);
			// Resized after RenderPopup so the collider matches the message text just set.
			Find<UILabel> ("Info/Scroll/Table/Message").ResizeCollider ();
			StartCoroutine ("StartAni");
			return state;
		}
		
		protected override void OnFirstShow ()
		{
		}
		
		protected override void OnShow ()
		{
		}
		
		private void RenderPopup (ErrorResult result)
		{
			var info = Find ("Info/Scroll/Table");
			info.Find<UILabel> ("Message").text = result.message;
			
			var dtDtm = new System.DateTime (1970, 1, 1);
			// Server times are epoch milliseconds, shifted by nine hours before formatting. An
			// endDtm of 0 shows "1970.01.01" and "(09:00)".
			var dtEndDtm = dtDtm.AddMilliseconds (result.endDtm).AddHours (9);
			var dtStartDtm = dtDtm.AddMilliseconds (result.startDtm).AddHours (9);
			
			info.Find<UILabel> ("Dtm/StartDtm").text = string.Format ("{0:yyyy.MM.dd}", dtStartDtm);
			info.Find<UILabel> ("Dtm/StartTime").text = string.Format ("{0:(HH:mm)}", dtStartDtm);
			
			// An end year of 3000 or later is treated as no announced end: the end date reads the
			// localized "unknown" text and the time is blank.
			if (System.Convert.ToInt32 (string.Format ("{0:yyyy}", dtEndDtm)) >= 3000) {
				info.Find<UILabel> ("Dtm/EndDtm").text = Localization.Get ("maintenance_popup_unknown");
				info.Find<UILabel> ("Dtm/EndTime").text = string.Empty;
			} else {
				info.Find<UILabel> ("Dtm/EndDtm").text = string.Format ("{0:yyyy.MM.dd}", dtEndDtm);
				info.Find<UILabel> ("Dtm/EndTime").text = string.Format ("{0:(HH:mm)}", dtEndDtm);
			}
		}
		
		IEnumerator StartAni ()
		{
			int index = 1;
			while (true) {
				yield return new WaitForSeconds (1.0f);
				
				// Alternates index 2, 1, 2, … each second, swapping between textures "charac_S_02"
				// and "charac_S_01".
				if (index == 2)
					index--;
				else
					index++;
				Find<UITexture> ("Frame/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture> ("2dmodel", "charac_S_0" + index);
			}
		}
	}
}
