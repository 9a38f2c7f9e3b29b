/*
 * Signs a user in with the id typed into the popup. Open clears the input, prefills the saved
 * login id and shows the layer. The login button runs Login on the UI manager. On a 200 success,
 * Login stores the user, loads server team data or falls back to the local team, then loads team
 * creation data and fires the login calls and tracking. It then closes and either shows the
 * first-login alert and starts the tutorial or goes home. A failed reply shows the HTTP error.
 */
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class LoginPopup : NGUIPopup
    {
        protected override void OnAwakeLayer() {
            base.OnAwakeLayer();
            
            EventDelegate.Add( Find<UIButton>("LoginBtn").onClick, OnClickLogin );
        }

        public PopupState Open() {
            ResetPopup();

            Find<UIInput>( "Id" ).onValidate = UnicodeUtils.ValidateInput;
            // Prefills the id saved under the Dev-LoginId key. PlayerPrefs.GetString returns an
            // empty string when that key is missing.
            Find<UIInput>( "Id" ).value = PlayerPrefs.GetString( "Dev-LoginId" );

            ShowLayer();
            return state;
        }

        private void OnClickLogin() {
            string id = Find<UIInput>( "Id" ).value;
            // On the UI manager: the sign-in closes this popup halfway, and its fade-out would stop a coroutine of its own.
            UIManager.Instance.StartCoroutine( Login( id ) );
        }

        /// <summary>
        /// The finally block clears Loading whether the reply succeeds, fails or has a status other
        /// than 200.
        /// </summary>
        IEnumerator Login( string id ) {
            try {
                using ( HttpRequest req = HttpApi.Login( id ) ) {
                    yield return StartCoroutine( req.Send() );

                    if ( req.IsSucceeded && req.StatusCode == 200 ) {
                        // The signed-in user and the team the server holds for it come with the reply.
                        UserData signedIn = req.GetObject<UserData>();
                        DataSource.Instance.SetDataValue( "/user", signedIn.user );
                        // The numeric user id is stored as text.
                        PlayerPrefsExt.playerId.Value = signedIn.user.userId.ToString();
                        Team team = signedIn.team;

                        // When the BGM setting is off, the background music is stopped.
                        if ( SoundManager.Instance.soundBGMState == false ) {
                            SoundManager.Instance.StopBgm();
                        }

                        PlayerPrefs.Save();

                        if ( team == null ) {
                            // ローカルに保存されているチームを取得する
                            team = CommonData.team;
                        } else {
                            // サーバー内のチームを取得する
                            DataSource.Instance.HttpGet( false, "/players", "/playerOrigins", "/lineup" );

                            // サーバーからの情報はローカルストレージに保存する
                            DataSource.Instance.SetDataValue( "/team", team );
                        }

                        // Waits here before the calls below. GetTeamCreationData also closes this
                        // popup in its own finally block, before the Close further down.
                        yield return StartCoroutine( GetTeamCreationData() );

                        // Started as its own coroutine and not awaited, so the steps below go on
                        // at once.
                        StartCoroutine( HttpApi.Send<HttpRequest>( HttpApi.Call( "RequestLogin" ), null ) );
                        HRBall.Common.HRBallUIManager.OnLogin();
                        AdjustManager.Instance.TrackEventAppOpen();
                        
                        UnityEngine.Analytics.Analytics.SetUserId( CommonData.user.userId.ToString() );
                        UnityEngine.Analytics.Analytics.SetUserGender( UnityEngine.Analytics.Gender.Male );
                        Close();

                        // team is null here only when the reply carried no team and
                        // CommonData.team was null as well.
                        if ( team == null ) {
                            // 初ログイン
                            yield return StartCoroutine( UIManager.Instance.Alert( 0, 0, "login_ok_title", "login_ok_text", 0, 0, null, PopupType.CapSys ) );
                            // The team, players, origins and lineup are fetched and awaited before
                            // the tutorial scene loads.
                            yield return DataSource.Instance.HttpGet( false, "/team", "/players", "/playerOrigins", "/lineup" );
                            MoveIngameTutorial();
                        } else {
                            StartCoroutine( HttpApi.Send<HttpRequest>( HttpApi.Call( "RequestLaunchNotifyEvent1" ), null ) );
                            HRBall.Common.HRBallUIManager.Instance.GoToHome();
                        }
                    } else {
                        AdjustManager.Instance.TrackEventGuestAccountFailure();
                        yield return HRBall.Common.HRBallUIManager.OpenHttpErrorMessage( req ).WaitForCompletion();
                    }
                }
            } finally {
                Loading = false;
            }
        }

        private void MoveIngameTutorial() {
            // Passes the tutorial view name to LoadingScene inside a LeagueGameData.
            LeagueGameData data = new LeagueGameData();
            data.viewName = "GameTacticsPlayView_Tutorial";
            UIManager.Instance.LoadLevel("LoadingScene", data);
        }

        /// <summary>
        /// Sets CommonData.user.teamCreationData only on a 200 success; otherwise it keeps its
        /// previous value. Loading is cleared and the popup closes in either case.
        /// </summary>
        IEnumerator GetTeamCreationData() {
            try {
                using ( HttpRequest req = HttpApi.UserTeamCreationData( CommonData.user.userId ) ) {
                    yield return StartCoroutine( req.Send() );
                    if ( req.IsSucceeded && req.StatusCode == 200 ) {
                        CommonData.user.teamCreationData = req.GetObject<TeamCreationData>();
                    }
                }
            } finally {
                Loading = false;
                Close();
            }
        }

        private void ResetPopup() {
            // Clears both the label and the input value, so no earlier id shows before Open
            // prefills it.
            Find<UILabel>( "Id/Label" ).text = string.Empty;
            Find<UIInput>( "Id" ).value = string.Empty;
        }
    }
}
