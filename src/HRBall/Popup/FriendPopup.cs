/*
 * Shows another team's profile and drives the friend actions on it. The static Open fetches the
 * Friend and passes it to the instance Open, which stores it in finfo before showing. OnShow fills
 * the labels from finfo, and OnResult picks a coroutine from the button pressed and the stored
 * relation. Each coroutine sends one request while Loading is set, then refetches data and moves
 * the UI on, or hands the failed request to the shared error handler. A long press on the card
 * opens that player's details in a read-only big card.
 */
namespace HRBall.Popup
{
    using DataModel;
    using HRBall.Components;
    using HRBall.View;
    using TelreLor.View;
    using Valvador;
    using Valvador.Data;
    using Valvador.Http;
    using Valvador.NGUI;
    using Valvador.Resource;
    using Valvador.UI;
    using System;
    using System.Collections;
    using UnityEngine;

    public class FriendPopup : NGUIPopup
    {
        /// <summary>
        /// Friend shown by this popup; Open sets it before ShowPopup, so OnShow and OnResult read
        /// the current one.
        /// </summary>
        private Friend finfo;

        public static void Open(long friendId)
        {
            // The popup is opened inside the response callback, so finfo is set only once the
            // Friend has arrived.
            UIManager.Instance.WaitForResponse<Friend>(HttpApi.GetFriend(friendId), delegate (Friend res) {
                UIManager.Instance.Popup<FriendPopup>().Open(res);
            });
        }

        public PopupState Open(Friend Friend)
        {
            this.finfo = Friend;
            return base.ShowPopup();
        }

        protected override void OnFirstShow()
        {
            // Turns off the card's own long-press behaviour and routes long presses to
            // OnLongPressCard instead; clearing first drops any handlers already on the holder.
            base.Find<PlayerCardSlot>("Card").Card.LongPressAction = PlayerRenderer.LongPressActions.None;
            base.Find<DataHolder>("Card").OnEvent.Clear();
            base.Find<DataHolder>("Card").OnEvent.Add(new Valvador.Data.DataEvents { OnLongPress = new Action<DataEventSource>(this.OnLongPressCard) });
        }

        protected override void OnShow()
        {
            base.Find<DataHolder>("Card").Data = this.finfo;
            base.Find<UILabel>("Friend/Info/Level").text = string.Format("Lv." + this.finfo.teamLevel, new object[0]);
            base.Find<UILabel>("Friend/Info/Id").text = this.finfo.teamName;
            base.Find<UILabel>("Friend/Info/TP/Label").text = string.Format("{0:#,##0}", this.finfo.teamPower);
            base.Find<UILabel>("Friend/Info/Training/Label").text = string.Format("Lv." + this.finfo.trainingCenterLevel, new object[0]);
            SpriteStyles.SmallTeamLogo(base.Find<UISprite>("Friend/Info/Logo"), this.finfo.preferedTeam);
            // The title frame shows only for a nonzero level; the texture name pads the level to
            // two digits, so level 3 loads spacial_title_frame_03.
            base.Find("Friend/Info/Title").SetActive(this.finfo.title.level != 0);
            if (this.finfo.title.level != 0)
            {
                base.Find<UITexture>("Friend/Info/Title").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", this.finfo.title.level));
                base.Find<UILabel>("Friend/Info/Title/Header").text = this.finfo.title.header;
                base.Find<UILabel>("Friend/Info/Title/Title").text = this.finfo.title.title;
            }
            // Both buttons and the hidden time label are reset on each show, so state from an
            // earlier Friend does not carry over.
            base.Find("Friend/OK").SetActive(true);
            base.Find("Friend/Cancel").SetActive(true);
            base.Find("Friend/Info/Time").SetActive(false);
            // A pending request gets approve and delete buttons plus the request time; any other
            // relation gets send-request and close.
            if (this.finfo.relation == FriendRelation.REQUESTED)
            {
                base.Find("Friend/Info/Time").SetActive(true);
                base.Find<UILabel>("Friend/OK/Label").text = string.Format(Localization.Get("common_button_approval"), new object[0]);
                base.Find<UILabel>("Friend/Cancel/Label").text = string.Format(Localization.Get("common_button_delete"), new object[0]);
                DateTime epoch = new DateTime(0x7b2, 1, 1);
                // relationRequestedDtm is read as milliseconds since the Unix epoch and shifted by
                // a fixed nine hours rather than by the device's time zone; 5,400,000 ms becomes
                // 10:30 on the epoch day.
                DateTime requestedTime = epoch.AddMilliseconds((double) this.finfo.relationRequestedDtm).AddHours(9.0);
                base.Find<UILabel>("Friend/Info/Time").text = string.Format("{0:yyyy-MM-dd HH:mm}", requestedTime);
                base.Find<UILabel>("Frame/Label").text = Localization.Get("friend_makeFriends_text07");
            }
            else
            {
                base.Find<UILabel>("Friend/OK/Label").text = string.Format(Localization.Get("common_button_requestFriends"), new object[0]);
                base.Find<UILabel>("Friend/Cancel/Label").text = string.Format(Localization.Get("common_button_close"), new object[0]);
                base.Find<UILabel>("Frame/Label").text = Localization.Get("friend_makeFriends_text08");
            }
        }

        private void OnLongPressCard(DataEventSource source)
        {
            // Reads the Friend from the holder that raised the event rather than from finfo, then
            // requests that friend's main player detail.
            Friend data = ((DataHolder) source).Data as Friend;
            base.StartCoroutine(this.GetPlayerDetailInfo(data.friendId, data.mainPlayerId));
        }

        private void OnClickRejectBtn(long friendId)
        {
            base.StartCoroutine(this.FriendReject(friendId));
        }

        /// <summary>
        /// OK accepts a pending request or else sends one; Cancel deletes only a pending request.
        /// These three branches start a coroutine and skip base.OnResult, so only the remaining
        /// results reach the base handling.
        /// </summary>
        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK)
            {
                if (this.finfo.relation == FriendRelation.REQUESTED)
                {
                    base.StartCoroutine(this.FriendAccept(this.finfo.friendId));
                }
                else
                {
                    base.StartCoroutine(this.FriendRequest(this.finfo.friendId));
                }
            }
            else if ((result == PopupResults.Cancel) && (this.finfo.relation == FriendRelation.REQUESTED))
            {
                base.StartCoroutine(this.FriendReject(this.finfo.friendId));
            }
            else
            {
                base.OnResult(result);
            }
        }

        private IEnumerator FriendAccept(long friendId)
        {
            using (HttpRequest req = HttpApi.PutFriend(friendId, FriendRelation.FRIEND))
            {
                base.Loading = true;
                yield return req.Send();
                base.Loading = false;
                if (req.IsSuccess)
                {
                    // After acceptance the sub-home data is refetched, and home opens from that
                    // callback.
                    UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), delegate (SubHomeInfo response) {
                        HRBall.Common.HRBallUIManager.Instance.GoToHome();
                    });
                }
                else
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(req);
                }
            }
        }

        private IEnumerator FriendReject(long friendId)
        {
            using (HttpRequest req = HttpApi.DeleteFriend(friendId))
            {
                base.Loading = true;
                yield return req.Send();
                base.Loading = false;
                if (req.IsSuccess)
                {
                    // A deletion refreshes the friend list view once the sub-home data has been
                    // refetched.
                    UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), delegate (SubHomeInfo response) {
                        UIManager.Instance.View<FriendView>().RefreshFriendList();
                    });
                }
                else
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(req);
                }
            }
        }

        private IEnumerator FriendRequest(long friendId)
        {
            using (HttpRequest req = HttpApi.PostFriend(friendId, FriendRelation.REQUESTED))
            {
                base.Loading = true;
                yield return req.Send();
                base.Loading = false;
                if (req.IsSuccess)
                {
                    // Same follow-up as a deletion: refetch the sub-home data, then refresh the
                    // friend list view.
                    UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), delegate (SubHomeInfo response) {
                        UIManager.Instance.View<FriendView>().RefreshFriendList();
                    });
                }
                else
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(req);
                }
            }
        }

        private IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            using (HttpRequest req = HttpApi.GetPlayersDetail(userId, playerId))
            {
                this.Loading = true;
                yield return req.Send();
                this.Loading = false;
                if (req.IsSuccess)
                {
                    PlayerDetailData response = req.ResponseJson<PlayerDetailData>();
                    UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly(response.player);
                }
                else
                {
                    HRBall.Common.HRBallUIManager.HandleHttpError(req);
                }
            }
        }
    }
}
