/*
 * Shows a popup naming one clan member with their position. Open stores the member and OnShow
 * writes the position name in NGUI colour markup, closed by [-], followed by the member's name
 * into the Name label.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class ClanMandatePopup : NGUIPopup
    {
        private ClanMember clanMember = null;

        public ClanMandatePopup()
        {
        }

        public PopupState Open(ClanMember clanMember)
        {
            this.clanMember = clanMember;
            return ShowPopup();
        }

        protected override void OnShow()
        {
            Find<UILabel>("Name").text = string.Format("[00B0FFFF]{0}[-] {1}",
                                                       ClanPositionUtils.GetClanPositionName(clanMember.clanPosition),
                                                       clanMember.name);
        }
    }
}
