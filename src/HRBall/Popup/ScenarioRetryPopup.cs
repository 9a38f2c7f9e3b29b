/*
 * Shows a retry prompt whose message is the localized retry text with curCount filled in. The text
 * is set before the layer is shown.
 */
using UnityEngine;
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class ScenarioRetryPopup : NGUIPopup
    {

        #region Custom Functions

        public PopupState Open( int curCount ) {
            SetInfo( curCount );

            ShowLayer();

            return state;
        }

        #endregion

        #region Base Popup Functions

        /// <summary>
        /// Has nothing to bind, because all content is set in Open.
        /// </summary>
        protected override void OnFirstShow() {
        }

        #endregion

        #region Event Handlers

        private void SetInfo( int curCount ) {
            Find<UILabel>( "Msg" ).text = string.Format( Localization.Get( "scenario_retry_text01" ), curCount );
        }

        #endregion
    }
}
