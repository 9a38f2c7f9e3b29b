/*
 * Lists the player's friends so one can be asked to help build the facility in the slot given to
 * Open. Open stores the full friend list and the slot. OnShow shows only entries whose relation is
 * FRIEND and writes a header that counts the friends not yet asked against all the friends given.
 * Each row's help button is enabled only for friends not yet asked, and pressing it posts a help
 * call for the slot and friend, after which the popup closes. Long-pressing a row fetches that
 * friend's main player card and opens it read-only.
 */
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using System.Collections;
using Valvador.Resource;
using HRBall.Components;

namespace HRBall.Popup
{
    /// <summary>
    /// チーム施設工事糧吏友人呼び出しポップアップ
    /// </summary>
    public class TFHelpCallFriendPopup : NGUIPopup
    {

        /// <summary>
        /// フレンド
        /// </summary>
        List<Friend> friends = null;

        List<BuildAssistProgress> buildassist = null;

        /// <summary>
        /// Set by Open, and its integer value is placed in the help-call URL.
        /// </summary>
        TeamFacilitySlot teamfacilityslot;

        /// <summary>
        /// レイヤー
        /// </summary>
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Popup; }
        }

        /// <summary>
        /// ポップアップを開く
        /// </summary>
        public PopupState Open(List<Friend> friendlist,TeamFacilitySlot slot)
        {
            SoundManager.Instance.PlaySoundByKey("SHOW_TF");
            friends = friendlist;
            teamfacilityslot = slot;
            return ShowPopup();
        }

        /// <summary>
        /// 初回表示処理
        /// </summary>
        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("FriendList/Scroll/Data").RenderItem = DrawFriend;
            // Two listeners are added: a long-press opens the friend's card, and a forwarded event
            // from a row calls OnClickHelpBtn.
            Find<DataScrollPanel>("FriendList/Scroll/Data").AddChildEventListener(new DataEvents
            {
                OnLongPress = OnLongPressCard,
            });
            Find<DataScrollPanel>("FriendList/Scroll/Data").AddChildEventListener(new DataEvents
            {
                OnForwardEvent = OnClickHelpBtn,
            });

        }

        /// <summary>
        /// 表示
        /// </summary>
        protected override void OnShow()
        {
            // Rows are filtered to relation FRIEND, but the header below counts over the whole
            // list given to Open.
            Find<DataHolder>("FriendList/Scroll/Data").Data = friends.FindAll(p => p.relation == FriendRelation.FRIEND);
            // Uses NGUI color markup: the localized text is tinted, [-] returns to the prior color
            // for the not-yet-asked count, and the tint then resumes. {1} is the total friend
            // count, so 10 friends with 3 already asked gives 7 and 10.
            Find<UILabel>("Frame/Text/Label").text = 
                string.Format(string.Format("[30C8FFFF]{0}", Localization.Get("teamFacility_popup_requestFriends_text01")), 
                              string.Format("[-]{0}[30C8FFFF]", friends.FindAll(p => p.facilityAssistRequest == false).Count), 
                              friends.Count);
        }

        /// <summary>
        /// フレンドリスト生成
        /// </summary>
        /// <param name="go">ゲームオブジェクト</param>
        /// <param name="value">データ</param>
        void DrawFriend(GameObject go, object value)
        {
            Friend item = value as Friend;
            SpriteStyles.SmallTeamLogo(go.Find("Info/Logo").GetComponent<UISprite>(), item.preferedTeam);
            go.Find("Info/Level").GetComponent<UILabel>().text = string.Format("Lv." + item.teamLevel.ToString());
            go.Find("Info/Id/").GetComponent<UILabel>().text = item.teamName;
            go.Find("Info/TP/Label").GetComponent<UILabel>().text = item.teamPower.ToString();
            go.Find("Info/Training/Label").GetComponent<UILabel>().text = string.Format("Lv." + item.trainingCenterLevel.ToString());
            // Help is offered only while no facility assist request is pending for this friend.
            var ishelp = !item.facilityAssistRequest ? true : false;
            go.Find("HelpBtn").GetComponent<UIButton>().isEnabled = ishelp;
            
            // A disabled button gets a gray label and an enabled one gets light blue.
            go.Find("HelpBtn/Label").GetComponent<UILabel>().color = !ishelp ? new Color32(123, 123, 123, 255) : new Color32(192, 240, 255, 255);

        }

        /// <summary>
        /// カードロングタッチイベント
        /// </summary>
        /// <param name="source">イベント発生源</param>
        void OnLongPressCard(DataEventSource source)
        {
            DataHolder dataHolder = source as DataHolder;
            Friend item = dataHolder.Data as Friend;

            // Uses the friend's user id and main player id to fetch that card's details.
            StartCoroutine(GetPlayerDetailInfo(item.friendId, item.mainPlayerId));
        }

        /// <summary>
        /// ヘルプボタンクリックイベント
        /// </summary>
        /// <param name="source">イベント発生源</param>
        /// <param name="obj">オブジェクト</param>
        void OnClickHelpBtn(DataEventSource source, GameObject obj)
        {
            Friend item = (source as DataHolder).Data as Friend;
            StartCoroutine(PostHelpCallFriend(item.friendId));
        }

        /// <summary>
        /// ヘルプ依頼→フレンド一覧リフレッシュ
        /// </summary>
        /// <param name="friendId">フレンドユーザID</param>
        IEnumerator PostHelpCallFriend(long friendId)
        {
            // The slot enum is sent as its integer, followed by the friend's user id.
            using (HttpRequest request = new HttpRequest(PlayerPrefsExt.token.Value, "player/" + PlayerPrefsExt.playerId.Value + "/help_call_facility_assist/" + (int)teamfacilityslot + "/friend/" + friendId, HttpRequest.RequestType.POST))
            {
                System.Action<HttpRequest> onLoading = _ =>
                {
                    Loading = true;
                };
                // Closing here means the popup closes once any response arrives, success or error,
                // which lets the opener's OnClose handler refetch the assisted list.
                System.Action<HttpRequest> onLoaded = _ =>
                {
                    Loading = false;
                    Close();
                };
                onLoading(request);
                yield return request.Send();
                onLoaded(request);

                if (request.IsError)
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(request);
                    Close();
                    yield break;
                }
            }

        }

        /// <summary>
        /// プレイヤー詳細情報取得
        /// </summary>
        IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            // Loading is cleared before the error check, so a failed request does not leave the
            // indicator up.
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
                UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly(data.player);
            }
        }

    }
}
