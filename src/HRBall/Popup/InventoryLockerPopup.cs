/*
 * Lists the players handed to Open, showing each one's create reason badge and creation date. Open
 * stores the list and writes its count into the notice text. OnShow binds the stored list to the
 * data holder, whose row renderer DrawPlayer is set once on first show.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Http;

namespace HRBall.Popup{
    public class InventoryLockerPopup : NGUIPopup {

        List<Player> playerList;

        #region Functions

        public PopupState Open( List<Player> playerList ) {
            this.playerList = playerList;
            Find<UILabel>( "Frame/Notice/Label" ).text = string.Format( Localization.Get( "cardbox_confirmPopup_text01" ), playerList.Count);

            return ShowPopup();
        }
		#endregion

		#region Event Handlers
        protected override void OnFirstShow() {
            Find<DataScrollPanel>( "PlayerList/Scroll/Data" ).RenderItem = DrawPlayer;
        }

        protected override void OnShow() {
            Find<DataHolder>( "PlayerList/Scroll/Data" ).Data = playerList;
        }

        private void DrawPlayer( GameObject go, object value ) {
            Player player = value as Player;
            
            go.Find<UILabel>( "BottomInfo/Path" ).text = player.createReasonBadge;
            // The yy.MM.dd pattern gives a two-digit year, month and day joined by dots.
            go.Find<UILabel>( "BottomInfo/Date" ).text = string.Format( "{0:yy.MM.dd}", player.createDtm );
        }
		#endregion
	}
}
