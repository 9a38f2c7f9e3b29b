/*
 * Declares an NGUI popup type that adds no behaviour of its own.
 */
using Valvador;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.NGUI;

namespace HRBall.Popup {
	public class GameReadyPopup : NGUIPopup {

	}
}
