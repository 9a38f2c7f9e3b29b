using System.Collections.Generic;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup {
	public partial class PlayerBigCardPopup {
		/// <summary>
		/// Shows the first contract's player as Open(Player) does, keeping the current long-press action. With no
		/// contract, the card already shown stays.
		/// </summary>
		public PopupState OpenContract(List<PlayerContract> contracts) {
			return contracts == null || contracts.Count == 0 ? state : Open(contracts[0].player, longPressAction);
		}
	}
}
