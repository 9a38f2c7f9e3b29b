using ExitGames.Client.Photon;
using HRBall;
using HRBall.DataModel;
using HRBall.Scene;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.Sound;
using Valvador.UI;
using Photon;
using RFMessage;
using UnityEngine;

namespace HRBall.Popup
{
    /// <summary>
    /// Plain informational popup with no extra setup.
    /// </summary>
    public class LoginInfoPopup : NGUIPopup
    {
        public PopupState Open() {
            ShowPopup();
            return state;
        }
    }
}
