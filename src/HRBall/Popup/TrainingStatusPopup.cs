/*
 * Lists friends with their training status and lets the player sort by remaining time, visit a
 * friend's facilities, or return all training. The static Open fetches the list, and the instance
 * Open stores it in friend. Each OnShow sorts it by remaining seconds, highest first, and binds
 * the FRIEND-relation entries. The return button passes players to TrainingReturnPopup and closes,
 * and that popup reopens this one on its result. Any result here refreshes the friend list view.
 */
namespace HRBall.Popup
{
    using HRBall.DataModel;
    using HRBall.View;
    using TelreLor.View;
    using Valvador;
    using Valvador.Data;
    using Valvador.NGUI;
    using Valvador.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class TrainingStatusPopup : NGUIPopup
    {
        /// <summary>
        /// Direction the next sort click applies: true sorts the highest remaining time first,
        /// false the lowest first.
        /// </summary>
        private bool IsDescending = true;
        private List<Friend> friend;

        public static void Open()
        {
            UIManager.Instance.WaitForResponse<List<Friend>>(HttpApi.GetFriendTrainingStatus(), delegate (List<Friend> res) {
                UIManager.Instance.Popup<TrainingStatusPopup>().Open(res);
            });
        }

        public PopupState Open(List<Friend> trainingplayer)
        {
            this.friend = trainingplayer;
            return base.ShowPopup();
        }

        protected override void OnFirstShow()
        {
            base.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawFriend);
            base.Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateItem);
            EventDelegate.Add(base.Find<UIButton>("Frame/TimeBtn").onClick, new EventDelegate.Callback(this.OnClickSortBtn));
            EventDelegate.Add(base.Find<UIButton>("ReturnBtn").onClick, new EventDelegate.Callback(this.OnClickReturnBtn));
        }

        protected override void OnResult(PopupResults result)
        {
            UIManager.Instance.View<FriendView>().RefreshFriendList();
            base.OnResult(result);
        }

        protected override void OnShow()
        {
            this.Init();
        }

        private void Init()
        {
            // Sorting descending and then setting IsDescending to false makes the first click
            // after showing switch to ascending.
            this.friend.Sort((x, y) => y.trainingEndRemainSeconds.CompareTo(x.trainingEndRemainSeconds));
            base.Find<UILabel>("Frame/TimeBtn/Label").text = Localization.Get("friend_popup_trainingPresentCondition_text04");
            this.IsDescending = false;
            // The list binds only FRIEND-relation entries, while the count, empty marker and
            // return button below read all of friend.
            base.Find<DataHolder>("List/Scroll/Data").Data = this.friend.FindAll(p => p.relation == FriendRelation.FRIEND);
            // The count is drawn against a fixed 30 inside an NGUI colour tag: 12 entries give
            // 12[00C8FF]/30[-].
            base.Find<UILabel>("Frame/Bar/Count").text = string.Format(friend.Count + "[00C8FF]/30[-]", new object[0]);
            base.Find<UILabel>("Frame/TimeBtn/Label").text = string.Format(Localization.Get("friend_popup_trainingPresentCondition_text04"), new object[0]);
            base.Find("List/Empty").SetActive(friend.Count <= 0);
            // The return button is enabled, and its label styled, only when at least one entry has
            // FINISHED training.
            base.Find<UIButton>("ReturnBtn").isEnabled = friend.FindAll(new Predicate<Friend>((Friend p) => { return p.trainingStatus == TrainingStatus.FINISHED; })).Count > 0;
            LableStyles.ButtonGrayed3(base.Find<UILabel>("ReturnBtn/Label"), friend.FindAll(new Predicate<Friend>((Friend p) => { return p.trainingStatus == TrainingStatus.FINISHED; })).Count > 0);
        }

        private void OnClickSortBtn()
        {
            if (IsDescending)
            {
                // Each click flips the direction and relabels the button; FindAll then binds a
                // fresh filtered list in the new order.
                this.friend.Sort((x, y) => y.trainingEndRemainSeconds.CompareTo(x.trainingEndRemainSeconds));
                base.Find<UILabel>("Frame/TimeBtn/Label").text = Localization.Get("friend_popup_trainingPresentCondition_text04");
                this.IsDescending = false;
            }
            else
            {
                this.friend.Sort((x, y) => x.trainingEndRemainSeconds.CompareTo(y.trainingEndRemainSeconds));
                base.Find<UILabel>("Frame/TimeBtn/Label").text = Localization.Get("friend_popup_trainingPresentCondition_text05");
                this.IsDescending = true;
            }
            base.Find<DataHolder>("List/Scroll/Data").Data = this.friend.FindAll(p => p.relation == FriendRelation.FRIEND);
        }

        private void OnClickReturnBtn()
        {
            // Collects CommonData's player for each entry's trainingPlayerId, whatever its status,
            // as the before values TrainingReturnPopup compares against.
            List<Player> trainingList = new List<Player>();
            using (List<Friend>.Enumerator enumerator = this.friend.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Friend current = enumerator.Current;
                    trainingList.Add(CommonData.FindPlayer(current.trainingPlayerId));
                }
            }
            TrainingReturnPopup.Open(trainingList);
            this.Close();
        }

        private void DrawFriend(GameObject go, object value)
        {
            Friend friend = value as Friend;
            go.Find("Info/Level").GetComponent<UILabel>().text = string.Format("Lv." + friend.teamLevel, new object[0]);
            go.Find("Info/Id").GetComponent<UILabel>().text = friend.teamName;
            go.Find("Info/Training/Label").GetComponent<UILabel>().text = string.Format("Lv." + friend.trainingCenterLevel, new object[0]);
            go.Find("Info/TP/Label").GetComponent<UILabel>().text = string.Format("{0:#,##0}", friend.teamPower);
            go.Find("Info/Title").SetActive(friend.title.level != 0);
            if (friend.title.level != 0)
            {
                go.Find<UITexture>("Info/Title").mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", friend.title.level));
                go.Find<UILabel>("Info/Title/Header").text = friend.title.header;
                go.Find<UILabel>("Info/Title/Title").text = friend.title.title;
            }
            // Each TrainingStatus value has a child named after it, and only the one matching the
            // friend's status stays active.
            foreach (TrainingStatus status in Enum.GetValues(typeof(TrainingStatus)))
            {
                go.Find("Info/TrainingStatus/{0}", status).SetActive(friend.trainingStatus == status);
            }
            // The time label shows only while seconds remain.
            if (friend.trainingEndRemainSeconds > 0L)
            {
                go.Find("Info/Time").SetActive(true);
                go.Find("Info/Time/Label").GetComponent<UILabel>().text = this.TimeChange(friend.trainingEndRemainSeconds);
            }
            else
            {
                go.Find("Info/Time").SetActive(false);
            }
        }

        /// <summary>
        /// Maps TRAINING and FINISHED to their localized texts, and any other status to an empty
        /// string.
        /// </summary>
        private string TrainingStatusToLocalization(TrainingStatus trainingStatus)
        {
            TrainingStatus status = trainingStatus;
            switch (status)
            {
                case TrainingStatus.TRAINING:
                    return Localization.Get("teamFacility_friend_common_training_text01");

                case TrainingStatus.FINISHED:
                    return Localization.Get("teamFacility_friend_common_training_text03");
            }
            return string.Empty;
        }

        private string TimeChange(long time)
        {
            // Splits seconds into hours and leftover minutes, dropping the seconds: 5430 gives 1 h
            // 30 min, or 01:30. A value under 60 gives 00:00, which is raised to 00:01.
            int hours = ((int)time) / 0xe10;
            int minutes = (((int)time) % 0xe10) / 60;
            if ((hours == 0) && ((minutes == 0) && (time >= 0L)))
            {
                minutes = 1;
            }
            return string.Format(hours.ToString("D2") + ":" + minutes.ToString("D2"), new object[0]);
        }

        private void OnCreateItem(GameObject go)
        {
            // The handler reads the Friend from the row's DataHolder when pressed, so it follows
            // whatever data the row holds then, not the data it held at creation.
            EventDelegate.Add(go.Find<UIButton>("VisitBtn").onClick, delegate {
                this.OnClickFriendVisit(go);
            });
        }

        private void OnClickFriendVisit(GameObject go)
        {
            Friend data = go.GetComponent<DataHolder>().Data as Friend;
            // Opens the friend's facilities view by friendId and closes this popup.
            HRBall.View.TeamFacilitiesFriendView.ShowFriendView(data.friendId);
            this.Close();
        }
    }
}
