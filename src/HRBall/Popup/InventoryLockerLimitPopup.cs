/*
 * Shows a popup when the player count reaches the locker limit, with two ways out. The locker
 * button starts a coroutine that asks the server for the locker's ids, matches them against
 * CommonData.playerLocker, sorts them newest first and opens InventoryLockerPopup with that list.
 * If the request fails, it shows the HTTP error and waits for it. The expand button opens the item
 * shop and closes this popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HRBall.DataModel;
using HRBall;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Http;

namespace HRBall.Popup{
    public class InventoryLockerLimitPopup : NGUIPopup {

        #region Functions

        public PopupState Open() {
            return ShowPopup();
        }

        #endregion
        #region Event Handlers

        protected override void OnFirstShow() {
            EventDelegate.Add( Find<UIButton>("LockerBtn").onClick, OnClickLockerBtn );
            EventDelegate.Add( Find<UIButton>( "ExpandBtn" ).onClick, OnClickExpandBtn );
        }

        protected override void OnShow() {
            // Both lines test the same condition: CommonData.players.Count at or above
            // user.maxPlayerLocker. For example, 30 players with a limit of 30 passes the test.
            Find<UIButton>( "ExpandBtn" ).IsEnabled( CommonData.players.Count >= CommonData.user.maxPlayerLocker );
            Find<UILabel>( "ExpandBtn/Label" ).ButtonGrayed4( CommonData.players.Count >= CommonData.user.maxPlayerLocker );
        }

        private void OnClickLockerBtn() {
            // Unity starts this coroutine by its method name. If GetPlayerLockerList is renamed
            // without changing this string, the coroutine no longer starts.
            StartCoroutine( "GetPlayerLockerList" );
        }

        private void OnClickExpandBtn() {
            ItemShopPopup.Open();
            Close();
        }

        IEnumerator GetPlayerLockerList() {
            try {
                using ( HttpRequest req = HttpApi.GetPlayerLockerList( CommonData.user.userId ) ) {
                    yield return StartCoroutine( req.Send() );

                    if ( req.IsSuccess && req.StatusCode == 200 ) {

                        var res = new { playerLockerIdList = req.DictPrm<List<long>>( "playerLockerIdList" ) };

                        List<Player> players = new List<Player>();

                        // An id with no match in CommonData.playerLocker is skipped, so the sort
                        // below sees no null entry.
                        foreach ( long id in res.playerLockerIdList ) {
                            Player player = CommonData.playerLocker.FirstOrDefault( p => p.id == id );
                            if ( player != null ) {
                                players.Add( player );
                            }
                        }

                        // Compares b to a so the sort runs on createDtm in descending order,
                        // putting the newest player first.
                        players.Sort( ( a, b ) => b.createDtm.CompareTo( a.createDtm ) );

                        UIManager.Instance.Popup<InventoryLockerPopup>().Open( players );
                    } else {
                        yield return HRBall.Common.HRBallUIManager.OpenHttpErrorMessage( req ).WaitForCompletion();
                    }

                }
            } finally {
                // Runs after either branch, so the loading flag is cleared and this popup closes
                // whether or not the request succeeded.
                Loading = false;
                Close();
            }
        }

        #endregion
    }
}
