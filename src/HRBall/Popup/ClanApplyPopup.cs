/*
 * Shows a popup asking to join a clan; Open keeps the given clan summary so that OnShow can put
 * the clan's name into the message.
 */
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using UnityEngine;
using Valvador.Http;
using Valvador;

namespace HRBall.Popup
{
	public class ClanApplyPopup : NGUIPopup
	{
		//Params
		
		private ClanSummary clanSummary;
		
		//Methods
		
		public PopupState Open(ClanSummary clanSummary)
		{
			this.clanSummary = clanSummary;
			return this.ShowPopup();
		}
		
		protected override void OnShow ()
		{
			// The text is blue, and the clan name is wrapped in [-] and the blue tag, so only the
			// name drops back to the previous color.
			this.Find<UILabel> ("Label").text = string.Format ("[00B0FFFF]{0}", string.Format (Localization.Get ("clan_join_text01"), "[-]" + clanSummary.name + "[00B0FFFF]"));
		}
	}
}
