/*
 * Shows a confirmation popup for expelling a clan member, with the member's position and name.
 */
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public class ClanExpulsionPopup : NGUIPopup
	{
		//Params
		
		private ClanMember clanMember;
		
		//Methods
		
		public PopupState Open(ClanMember clanMember)
		{
			this.clanMember = clanMember;
			return this.ShowPopup();
		}
		
		protected override void OnShow ()
		{ 
			// The position name is blue and the member name is in the default color.
			this.Find<UILabel>("Name").text = string.Format("[00B0FFFF]{0}[-] {1}", ClanPositionUtils.GetClanPositionName(this.clanMember.clanPosition), this.clanMember.name);
		}
	}
}
