/*
 * Shows its layer and returns the popup's state for the caller to track, without reading the
 * Player passed to Open. ClosePopup closes it, and the other hooks are empty.
 */
namespace HRBall.Popup
{
    using Valvador;
    using Valvador.Data;
    using Valvador.NGUI;
    using Valvador.Resource;
    using Valvador.UI;
    using UnityEngine;
    using HRBall.Components;
    using HRBall.DataModel;

    public class BigCardTestPopup : NGUIPopup
    {
        public PopupState Open(Player player)
        {
            base.ShowLayer();
            return this.state;
        }

        private void OnDisable()
        {
        }

        public void ClosePopup()
        {
            this.Close();
        }

        protected override void OnFirstShow()
        {
        }
    }
}
