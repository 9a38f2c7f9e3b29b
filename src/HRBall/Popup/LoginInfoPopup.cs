/*
 * Shows the popup with no content setup and returns its state object.
 */
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class LoginInfoPopup : NGUIPopup
    {
        public PopupState Open() {
            ShowPopup();
            return state;
        }
    }
}
