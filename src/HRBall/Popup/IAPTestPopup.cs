/*
 * Opens an NGUI popup without setup and returns its state; both click handlers are empty.
 */
using Valvador;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup {
	public class IAPTestPopup : NGUIPopup {


		public PopupState Open() {

			ShowPopup();
			return this.state;
		}

		protected override void OnFirstShow () {

		}

		public void OnClickIAP() {


			
		}

		public void OnClickRestore() {


		}
	}
}
