/*
 * Shows a scrolling list of guest book entries, either the player's own guest room or a friend's
 * stamp list, chosen by the type passed to Open. Open stores the type, the list and the friend id,
 * and resets changeState before showing. OnFirstShow wires the scroll panel's row creation,
 * drawing and long-press callbacks once. InitPopup then binds the list and toggles the controls by
 * type on every show. After a stamp is sent, the friend's list is fetched again and changeState is
 * set, so OnResult reports a plain close as OK to the opener. Long-pressing a row fetches that
 * card's details and opens a read-only big-card popup.
 */
using System.Collections.Generic;
using HRBall.Components;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;
using System.Collections;

namespace HRBall.Popup
{
    /// <summary>
    /// ゲストルームへようこそポップアップ
    /// </summary>
    public class TFGuestRoomPopup : NGUIPopup
    {
        /// <summary>
        /// ポップアップ
        /// </summary>
        public enum TFGuestRoomPopupType 
        {
            /// <summary>
            /// ゲストルーム
            /// </summary>
            GuestRoom = 0,
            /// <summary>
            /// フレンドスタンプ
            /// </summary>
            FriendStamp = 1,
            
            /// <summary>
            /// 数
            /// </summary>
            Max = 2
        }
        
        /// <summary>
        /// ゲストブックリスト
        /// </summary>
        List<GuestBook> guestBookList;
        /// <summary>
        /// ステート変更
        /// </summary>
        bool changeState = false;

        /// <summary>
        /// タイプ
        /// </summary>
        TFGuestRoomPopupType type = TFGuestRoomPopupType.Max;
        /// <summary>
        /// フレンドID
        /// </summary>
        long friendId = -1;
        
        /// <summary>
        /// ポップアップを開く
        /// </summary>
        /// <param name="type">タイプ</param>
        /// <param name="guestBookList">ゲストブックリスト</param>
        /// <param name="friendId">フレンドID</param>
        public PopupState Open(TFGuestRoomPopupType type, List<GuestBook> guestBookList, long friendId = -1)
        {
            SoundManager.Instance.PlaySoundByKey("SHOW_TF");
            this.type = type;
            this.guestBookList = guestBookList;
            this.friendId = friendId;
            // Cleared on every open so that a refresh from an earlier showing does not turn this
            // showing's close into OK.
            changeState = false;
            return ShowPopup();
        }

        /// <summary>
        /// 初回表示
        /// </summary>
        protected override void OnFirstShow()
        {
            base.OnFirstShow();
            // Rows are reused by the scroll panel. OnCreateGuestRooom runs once per row object to
            // hook its buttons, while OnDrawGuestRoom runs each time a row is bound to an entry.
            Find<DataScrollPanel>("GuestRoomList/Scroll/Data").OnCreateItem = OnCreateGuestRooom;
            Find<DataScrollPanel>("GuestRoomList/Scroll/Data").RenderItem = OnDrawGuestRoom;
            // Long-press is attached to each child row, and the handler receives the row's
            // DataHolder as the event source.
            Find<DataScrollPanel>("GuestRoomList/Scroll/Data").AddChildEventListener(new DataEvents
            {
                OnLongPress = OnLongPressCard,
            });
        }

        /// <summary>
        /// 表示
        /// </summary>
        protected override void OnShow()
        {
            InitPopup();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void InitPopup()
        {
            // Called from OnShow and again after each refetch, so the holder always gets the
            // latest guestBookList.
            Find<DataHolder>("GuestRoomList/Scroll/Data").Data = guestBookList;
            // An empty list hides the scroll area and shows the Empty placeholder instead.
            if (guestBookList.Count > 0)
            {
                Find("GuestRoomList").SetActive(true);
                Find("Empty").SetActive(false);
            }
            else
            {
                Find("GuestRoomList").SetActive(false);
                Find("Empty").SetActive(true);
            }

            // Friend-stamp mode swaps the plain Close control for a close button plus a stamp
            // button. With type Max, neither branch runs and the three controls keep their current
            // state.
            if (type == TFGuestRoomPopupType.FriendStamp)
            {
                Find("Close").SetActive(false);
                Find("CloseBtn").SetActive(true);
                Find("StampBtn").SetActive(true);
            }
            else if (type == TFGuestRoomPopupType.GuestRoom)
            {
                Find("Close").SetActive(true);
                Find("CloseBtn").SetActive(false);
                Find("StampBtn").SetActive(false);
            }
        }

        /// <summary>
        /// 初回要素作成
        /// </summary>
        /// <param name="go">ゲームオブジェクト</param>
        void OnCreateGuestRooom(GameObject go)
        {
            DataHolder dataHolder = go.GetComponent<DataHolder>();
            // Each lambda captures this row's DataHolder rather than an entry, so a reused row
            // that is rebound later passes whatever entry it currently holds.
            EventDelegate.Add(go.Find<UIButton>("TeamInfoBtn").onClick, () => { OnClickTeamInfo(dataHolder); });
            EventDelegate.Add(go.Find<UIButton>("VisitTeamFacilityBtn").onClick, () => { OnClickVisitTeamFacility(dataHolder); });
            EventDelegate.Add(go.Find<UIButton>("FriendTeamInfoBtn").onClick, () => { OnClickFriendTeamInfo(dataHolder); });
        }

        /// <summary>
        /// 要素描画
        /// </summary>
        /// <param name="go">ゲームオブジェクト</param>
        /// <param name="value">データ</param>
        void OnDrawGuestRoom(GameObject go, object value)
        {
            GuestBook item = value as GuestBook;
            // Guest-room rows offer team info and a facility visit, while friend-stamp rows offer
            // only the friend team info button.
            go.Find("VisitTeamFacilityBtn").SetActive(type == TFGuestRoomPopupType.GuestRoom);
            go.Find("TeamInfoBtn").SetActive(type == TFGuestRoomPopupType.GuestRoom);
            go.Find("FriendTeamInfoBtn").SetActive(type == TFGuestRoomPopupType.FriendStamp);
            SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Logo"), item.friendPreferedTeam);
            go.Find<UILabel>("Name").text = item.teamName;
            // The time shows as zero-padded year-month-day and 24-hour hour:minute.
            go.Find<UILabel>("Time").text = string.Format("{0:yyyy-MM-dd HH:mm}", item.registerDtm);
            go.Find<UILabel>("MessageLabel").text = item.message;

            // Prefers the owned player record for playerId. When none exists, the card falls back
            // to the base player found by playerOriginId.
            if (CommonData.FindPlayer(item.playerId) != null)
            {
                go.GetComponent<PlayerCardSlot>().OnDataChange(CommonData.FindPlayer(item.playerId));
            }
            else
            {
                go.GetComponent<PlayerCardSlot>().OnDataChange(CommonData.FindPlayerOrigin(item.playerOriginId));
            }
            
            // Hidden first so a reused row never keeps the title of its previous entry. It is
            // shown again only when a title exists with a nonzero level.
            go.Find("Title").SetActive(false);
            if(item.title != null)
            {
                go.Find("Title").SetActive(item.title.level != 0);
                if (item.title.level != 0)
                {
                    // The frame texture name pads the level to two digits, so level 3 loads
                    // spacial_title_frame_03 from the common bundle.
                    go.Find<UITexture>("Title").mainTexture = Valvador.SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", item.title.level));
                    go.Find<UILabel>("Title/Header").text = item.title.header;
                    go.Find<UILabel>("Title/Title").text = item.title.title;
                }
            }
        }

        /// <summary>
        /// 一覧要求(ゲストルーム)
        /// </summary>
        IEnumerator RefreshGuestList()
        {
            // Fetches the current player's whole guest book. Loading is raised before Send and
            // lowered right after it, before the error check, so the indicator also clears on
            // failure.
            using (HttpRequest request = new HttpRequest(PlayerPrefsExt.token.Value, "player/" + PlayerPrefsExt.playerId.Value + "/get_all_guest_book", HttpRequest.RequestType.GET))
            {
                System.Action<HttpRequest> onLoading = _ =>
                {
                    Loading = true;
                };
                System.Action<HttpRequest> onLoaded = _ =>
                {
                    Loading = false;
                };
                onLoading(request);
                yield return request.Send();
                onLoaded(request);

                if (request.IsError)
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(request);
                    yield break;
                }

                // On success the list is replaced, the popup is re-initialised, and changeState is
                // set so that a later close reports OK.
                guestBookList = request.DictPrm<List<GuestBook>>("guestBooks");
                InitPopup();

                changeState = true;
            }
        }

        /// <summary>
        /// 一覧要求(フレンドスタンプ)
        /// </summary>
        IEnumerator RefreshFriendGuestList()
        {
            // Same flow as RefreshGuestList, but the URL names the friend held in friendId, which
            // Open must have been given.
            using (HttpRequest request = new HttpRequest(PlayerPrefsExt.token.Value, "player/" + PlayerPrefsExt.playerId.Value + "/get_all_friend_guest_books/" + friendId, HttpRequest.RequestType.GET))
            {
                System.Action<HttpRequest> onLoading = _ =>
                {
                    Loading = true;
                };
                System.Action<HttpRequest> onLoaded = _ =>
                {
                    Loading = false;
                };
                onLoading(request);
                yield return request.Send();
                onLoaded(request);

                if (request.IsError)
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(request);
                    yield break;
                }

                guestBookList = request.DictPrm<List<GuestBook>>("guestBooks");
                InitPopup();

                changeState = true;
            }
        }

        /// <summary>
        /// プレイヤー詳細情報取得
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="playerId">プレイヤーID</param>
        /// <returns>コルーチン</returns>
        IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            // userId is the card owner's user id rather than the current player's, so the request
            // reads another player's card data while still using the current player's token.
            using (HttpRequest request = new HttpRequest(PlayerPrefsExt.token.Value, "player/" + userId + "/get_all_card_info/" + playerId, HttpRequest.RequestType.GET))
            {
                System.Action<HttpRequest> onLoading = _ =>
                {
                    Loading = true;
                };
                System.Action<HttpRequest> onLoaded = _ =>
                {
                    Loading = false;
                };
                onLoading(request);
                yield return request.Send();
                onLoaded(request);

                if (request.IsError)
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(request);
                    yield break;
                }

                PlayerDetailData data = request.DictPrm<PlayerDetailData>("cardsParameters");
                // Only the player part of the parsed detail data is passed to the read-only
                // big-card popup.
                UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly(data.player);
            }
        }

        /// <summary>
        /// チーム情報へクリック
        /// </summary>
        /// <param name="dataHolder">データ管理</param>
        void OnClickTeamInfo(DataHolder dataHolder)
        {
            GuestBook data = dataHolder.Data as GuestBook;
         
            TeamInfoPopup.Open(data.friendUserId);
            // This popup closes after opening team info, whereas the friend-stamp handler below
            // leaves it open.
            Close();
        }

        /// <summary>
        /// チーム施設へクリック
        /// </summary>
        /// <param name="dataHolder">データ管理</param>
        void OnClickVisitTeamFacility(DataHolder dataHolder)
        {
            GuestBook data = dataHolder.Data as GuestBook;

            HRBall.View.TeamFacilitiesFriendView.ShowFriendView(data.friendUserId);
            // Leaves this popup for the friend's facility view.
            Close();
        }

        /// <summary>
        /// フレンドスタンプクリック
        /// </summary>
        /// <param name="dataHolder">データ管理</param>
        void OnClickFriendTeamInfo(DataHolder dataHolder)
        {
            GuestBook data = dataHolder.Data as GuestBook;

            // Unlike OnClickTeamInfo, this keeps the guest list open underneath the team info.
            TeamInfoPopup.Open(data.friendUserId);
        }

        /// <summary>
        /// 閉じるクリック
        /// </summary>
        public void OnClickCloseBtn()
        {
            Close();
        }

        /// <summary>
        /// フレンドスタンプクリック
        /// </summary>
        public void OnClickStampBtn()
        {
            // The refetch happens only when the stamp popup reports OK. Any other ending leaves
            // the list and changeState untouched.
            PopupState state = UIManager.Instance.Popup<TFFriendStampPopup>().Open(friendId);
            state.OnOK = _ =>
            {
                StartCoroutine(RefreshFriendGuestList());
            };
        }

        /// <summary>
        /// 結果リターン
        /// </summary>
        /// <param name="result">リザルト</param>
        protected override void OnResult(PopupResults result)
        {
            // A plain close after a successful refetch is reported as OK so the opener can react
            // to the changed list. Every other result passes through unchanged.
            if (result == PopupResults.Close && changeState)
            {
                base.OnResult(PopupResults.OK);
                return;
            }

            base.OnResult(result);
        }

        /// <summary>
        /// カードロングタッチイベント
        /// </summary>
        /// <param name="source">イベント発生源</param>
        void OnLongPressCard(DataEventSource source)
        {
            DataHolder dataHolder = source as DataHolder;
            GuestBook item = dataHolder.Data as GuestBook;
            // friendUserId selects whose cards to read, and playerId selects which card among
            // them.
            StartCoroutine(GetPlayerDetailInfo(item.friendUserId, item.playerId));
        }
    }
}
