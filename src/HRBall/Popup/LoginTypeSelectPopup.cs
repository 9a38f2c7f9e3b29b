/*
 * Asks the user to choose a sign-in type and returns a code as the popup's int result. Each button
 * sets isUserAction, stores its code (101, 102, 4 or 9999), hides the object and closes. If the
 * popup closes any other way, OnResult replaces the result with -1. Passing isLoginView as false
 * hides the guest button and shows a different prompt.
 */
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class LoginTypeSelectPopup : NGUIPopup
    {
        /// <summary>
        /// Tells OnResult whether a button chose the result. Open resets it, so a choice from an
        /// earlier open does not carry over.
        /// </summary>
        bool isUserAction;
        public PopupState<int> Open( bool isLoginView = true ) {
            if ( false == isLoginView ) {
                Find<UILabel>( "Text" ).text = Localization.Get( "settings_login_text02" );
                Find( "Grid/GuestBtn" ).SetActive( false );
            } else {
                Find<UILabel>( "Text" ).text = Localization.Get( "login_select" );
                Find( "Grid/GuestBtn" ).SetActive( true );
            }
            // Repositions the grid because the guest button may have just been hidden or shown.
            Find<UIGrid>("Grid").repositionNow = true;
            isUserAction = false;
            return ShowPopup<int>();
        }

        protected override void OnResult( PopupResults result ) {
            if( false == isUserAction ) {
                // Any close that did not go through a button handler reports -1.
                state.ResultParam = -1;
            }
            base.OnResult( result );
        }

        public void OnClickFaceBookBtn() {
            isUserAction = true;
            state.ResultParam = 101;
            gameObject.SetActive( false );
            Close();
        }

        public void OnClickTwitterBtn() {
            isUserAction = true;
            state.ResultParam = 102;
            gameObject.SetActive( false );
            Close();
        }

        public void OnClickEmailBtn() {
            isUserAction = true;
            state.ResultParam = 4;
            gameObject.SetActive( false );
            Close();
        }

        public void OnClickGuestBtn() {
            isUserAction = true;
            state.ResultParam = 9999;
            gameObject.SetActive( false );
            Close();
        }
    }
}
