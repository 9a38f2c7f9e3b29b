/*
 * Shows a large player card for the given Player on its layer. Open draws the card into the
 * texture named Close and returns the popup's state for the caller.
 */
namespace HRBall.Popup
{
    using HRBall.Components;
    using HRBall.DataModel;
    using Valvador;
    using Valvador.Data;
    using Valvador.NGUI;
    using Valvador.UI;
    using UnityEngine;

    public class BigCardSimplePopup : NGUIPopup
    {
        public PopupState Open(Player player)
        {
            base.ShowLayer();

            TextureStyles.LargePlayerCard(base.Find<UITexture>("Close"), player);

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
