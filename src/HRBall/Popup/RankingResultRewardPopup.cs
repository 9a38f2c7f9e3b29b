/*
 * Fills a ranking-season result popup from a RankingSchedule: the team's stats at the top, one
 * icon slot per rank reward and per grade reward, and an optional fame line. The two slot lists
 * are built lazily from the "Data/Prefabs/Item" prefab and kept across opens. Surplus slots are
 * hidden rather than destroyed. Tapping a slot toggles one shared detail panel placed beside it.
 * The selected slot is tracked in selectItem, and the item data is read back from the slot's
 * DataHolder. Other buttons open the reward table for the stored schedule, open the coin shop or a
 * message, or start a coroutine whose enumerator's Dispose releases its request and clears the
 * owner's Loading flag.
 */
namespace HRBall.Popup
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using HRBall;
    using HRBall.Components;
    using HRBall.DataModel;
    using HRBall.View;
    using Valvador.Data;
    using Valvador.Http;
    using Valvador.NGUI;
    using Valvador.Resource;
    using Valvador.UI;
    using UnityEngine;

    public partial class RankingResultRewardPopup : NGUIPopup
    {
        /// <summary>
        /// Kept after Open so OnClickRewardInfoBtn can pass this schedule's overView on; it is null
        /// until Open has run.
        /// </summary>
        private RankingSchedule schedule;

        /// <summary>
        /// The slot whose detail panel is showing, or null when the panel is closed; tapping the
        /// same slot again closes the panel.
        /// </summary>
        private GameObject selectItem;

        /// <summary>
        /// Pooled rank-reward slots, where slot i shows rankRewards[i]; the list only grows, and
        /// slots past the current count are deactivated.
        /// </summary>
        private List<GameObject> objRankList = new List<GameObject>();

        /// <summary>
        /// Pooled grade-reward slots, indexed like achieveRewards and reused the same way as
        /// objRankList.
        /// </summary>
        private List<GameObject> objGradeList = new List<GameObject>();

        /// <summary>
        /// Renders everything and then shows the popup; schedule.reward and its rankingTeam,
        /// rankRewards and achieveRewards are all dereferenced, so none may be null.
        /// </summary>
        public PopupState Open(RankingSchedule schedule)
        {
            this.schedule = schedule;
            // RenderTeamData also hides the detail panel, so a panel left open by an earlier visit
            // is not shown again.
            this.RenderTeamData(schedule.reward.rankingTeam);
            // Rank-reward slots beyond the current count are hidden, since they still hold
            // whatever an earlier open rendered.
            for (int i = 0; i < schedule.reward.rankRewards.Count; i++)
            {
                // The index climbs from 0, so a missing slot is always requested at index ==
                // Count, which is the only case GetObjRewardItem can create.
                GameObject gameObject = this.GetObjRewardItem(i, true);
                this.RenderItem(gameObject, schedule.reward.rankRewards[i]);
            }
            // Example: 5 slots from an earlier open and 3 rewards now, so slots 3 and 4 are
            // deactivated.
            for (int i = schedule.reward.rankRewards.Count; i < this.objRankList.Count; i++)
            {
                this.objRankList[i].SetActive(false);
            }
            // Hiding happens before rendering, and RenderItem reactivates each slot it fills, so
            // only the first achieveRewards.Count slots stay visible.
            for (int i = schedule.reward.achieveRewards.Count; i < this.objGradeList.Count; i++)
            {
                this.objGradeList[i].SetActive(false);
            }

            if (schedule.reward.achieveRewards.Count > 0)
            {
                for (int j = 0; j < schedule.reward.achieveRewards.Count; j++)
                {
                    GameObject gameObject2 = this.GetObjRewardItem(j, false);
                    this.RenderItem(gameObject2, schedule.reward.achieveRewards[j]);
                }

                // Only the first grade reward's group fills the localized header format, so the
                // header shows a single group for the whole section.
                this.Find<UILabel>("Data/GradeRewardScroll/GradeReward/Value").Text(Localization.Get("rankMatch_seasonBonus_text03"),
                    schedule.reward.achieveRewards[0].group);
                // The grade list has an Empty placeholder for zero rewards; the rank list has none
                // and simply shows no slots.
                this.Find("Data/GradeRewardScroll/Empty").SetActive(false);
            }
            else
            {
                this.Find("Data/GradeRewardScroll/Empty").SetActive(true);
            }

            // Any nonzero fame, including a negative one, shows the line; zero hides it.
            if (schedule.reward.teamFame != 0)
            {
                this.Find<UILabel>("Data/Fame").Text(Localization.Get("rankMatch_seasonBonus_text04"), schedule.reward.teamFame);
                this.Find("Data/Fame").SetActive(true);
            }
            else
            {
                this.Find("Data/Fame").SetActive(false);
            }

            return this.ShowPopup();
        }

        /// <summary>
        /// Stores the item in the slot's DataHolder, which is where OnClickDetailBtn reads it back,
        /// then activates the slot and loads its small icon from the "item" resources.
        /// </summary>
        private void RenderItem(GameObject go, RankingRewardItem item)
        {
            DataHolder dataHolder = go.GetComponent<DataHolder>();
            dataHolder.Data = item;
            go.SetActive(true);
            go.GetComponent<UITexture>().mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item",
                item.resourceInfo.imageSmallFileName);
            // ASSET amounts are shown as a grouped number (12500 becomes "12,500"), while other
            // item types show a count such as "x3".
            if (item.itemType == "ASSET")
            {
                UIUtils.Find<UILabel>(go, "Amount").Text("{0:#,##0}", item.amount);
            }
            else
            {
                UIUtils.Find<UILabel>(go, "Amount").Text("x{0}", item.amount);
            }
        }

        /// <summary>
        /// Writes the team's logo and score labels into the header; rank, star, diff, r and er are
        /// each shown as plain integers.
        /// </summary>
        private void RenderTeamData(RankingTeam team)
        {
            this.Find("Data/Detail").SetActive(false);
            SpriteStyles.LargeTeamLogo(this.Find<UISprite>("Data/GameObject/Sprite"), team.preferedTeam);
            this.Find<UILabel>("Data/Top/Rank").text = team.rank.ToString();
            this.Find<UILabel>("Data/Top/Star").text = team.star.ToString();
            this.Find<UILabel>("Data/Top/TotalScore").text = team.diff.ToString();
            this.Find<UILabel>("Data/Top/AddScore").text = team.r.ToString();
            this.Find<UILabel>("Data/Top/MinusScore").text = team.er.ToString();
            // The localized result format receives game, win, lose and draw in that order.
            this.Find<UILabel>("Data/Top/Result").Text(Localization.Get("rankMatch_lobby_text21"), team.game, team.win, team.lose,
                team.draw);
        }

        /// <summary>
        /// Returns the slot at index for the rank or grade list, creating one from the shared
        /// prefab under that list's Scroll node when index is past the end. Creation works only for
        /// index == Count: the new object is appended at Count and then read back at index.
        /// </summary>
        private GameObject GetObjRewardItem(int index, bool isRankReward)
        {
            GameObject result;
            if (isRankReward)
            {
                if (this.objRankList.Count < index + 1)
                {
                    this.objRankList.Add(NGUITools.AddChild(this.Find("Data/RankRewardScroll/Scroll"), this.Find("Data/Prefabs/Item")));
                    result = this.objRankList[index];
                    result.transform.parent = this.Find<Transform>("Data/RankRewardScroll/Scroll");
                    // A handler is attached only when the new button has no click delegates yet.
                    // The closure captures the slot and reads the scroll container's localPosition
                    // at click time, so the detail panel follows the list's current offset.
                    if (result.GetComponent<UIButton>().onClick.Count == 0)
                    {
                        EventDelegate.Add(result.GetComponent<UIButton>().onClick, delegate
                        {
                            this.OnClickDetailBtn(result, this.Find<Transform>("Data/RankRewardScroll").localPosition);
                        });
                    }
                }
                else
                {
                    result = this.objRankList[index];
                }
            }
            else if (this.objGradeList.Count < index + 1)
            {
                this.objGradeList.Add(NGUITools.AddChild(this.Find("Data/GradeRewardScroll/Scroll"), this.Find("Data/Prefabs/Item")));
                result = this.objGradeList[index];
                result.transform.parent = this.Find<Transform>("Data/GradeRewardScroll/Scroll");
                if (result.GetComponent<UIButton>().onClick.Count == 0)
                {
                    EventDelegate.Add(result.GetComponent<UIButton>().onClick, delegate
                    {
                        this.OnClickDetailBtn(result, this.Find<Transform>("Data/GradeRewardScroll").localPosition);
                    });
                }
            }
            else
            {
                result = this.objGradeList[index];
            }
            return result;
        }

        /// <summary>
        /// Toggles the detail panel: tapping a new slot shows or moves it, and tapping the selected
        /// slot again hides it and clears selectItem.
        /// </summary>
        private void OnClickDetailBtn(GameObject go, Vector3 parentPosition)
        {
            if (this.selectItem == null || this.selectItem != go)
            {
                // The panel's depth is one above the grade list's Scroll panel, so it draws over
                // that list.
                this.Find<UIPanel>("Data/Detail").depth = this.Find<UIPanel>("Data/GradeRewardScroll/Scroll").depth + 1;
                this.selectItem = go;
                // The item data was stored by RenderItem.
                RankingRewardItem rankingRewardItem = go.GetComponent<DataHolder>().Data as RankingRewardItem;
                this.Find("Data/Detail").SetActive(true);
                Vector3 localPosition = go.transform.localPosition;
                // The panel's x follows the sign of the slot's local x: 65 for slots right of
                // centre, -65 for slots left of it, 0 for a slot at exactly 0. Its y is always 150
                // above the scroll container, so a container at y = -200 puts the panel at y =
                // -50.
                if (localPosition.x > 0f)
                {
                    this.Find<Transform>("Data/Detail").localPosition = new Vector2(65f, parentPosition.y + 150f);
                }
                else
                {
                    Vector3 localPosition2 = go.transform.localPosition;
                    if (localPosition2.x < 0f)
                    {
                        this.Find<Transform>("Data/Detail").localPosition = new Vector2(-65f, parentPosition.y + 150f);
                    }
                    else
                    {
                        this.Find<Transform>("Data/Detail").localPosition = new Vector2(0f, parentPosition.y + 150f);
                    }
                }
                // The arrow takes the slot's world x and keeps its own world y, so it points at
                // the tapped slot whichever of the three x offsets was chosen.
                this.Find<Transform>("Data/Detail/Arrow").position = new Vector2(go.transform.position.x,
                    this.Find<Transform>("Data/Detail/Arrow").position.y);
                this.Find<UITexture>("Data/Detail/Icon").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item",
                    rankingRewardItem.resourceInfo.imageSmallFileName);
                this.Find<UILabel>("Data/Detail/Name").text = rankingRewardItem.resourceInfo.itemNameJp;
                this.Find<UILabel>("Data/Detail/Des").text = rankingRewardItem.resourceInfo.description;
            }
            else
            {
                this.selectItem = null;
                this.Find("Data/Detail").SetActive(false);
            }
        }

        /// <summary>
        /// Opens the reward-table popup with the overview of the schedule stored by Open.
        /// </summary>
        public void OnClickRewardInfoBtn()
        {
            RankingRewardPopup rankingRewardPopup = UIManager.Instance.Popup<RankingRewardPopup>();
            rankingRewardPopup.Open(this.schedule.overView);
        }

        public void OnClickStanding()
        {
            // The coroutine is started by method name, so it runs GetRankingStanding.
            this.StartCoroutine("GetRankingStanding");
        }

        public void OnClickRCoinShop()
        {
            // CurrentView must be a RankingView, because the cast result is used without a null
            // check; IsCoinshop decides between opening the shop and showing a localized message.
            if ((UIManager.Instance.CurrentView as RankingView).IsCoinshop)
            {
                RankingCoinShopPopup.Open();
            }
            else
            {
                MessagePopup messagePopup = UIManager.Instance.Popup<MessagePopup>();
                messagePopup.Open(Localization.Get("rankMatch_RstorePopup_text06"), false);
            }
        }

        [DebuggerHidden]
        private IEnumerator GetRankingStanding()
        {
            RankingResultRewardPopup.RankingStandingRoutine routine = new RankingResultRewardPopup.RankingStandingRoutine();
            routine.owner = this;
            return routine;
        }

        private sealed partial class RankingStandingRoutine : IDisposable, IEnumerator, IEnumerator<object>
        {
            public RankingStandingRoutine()
            {
            }

            /// <summary>
            /// Both Current properties return the same field, so the generic and non-generic views
            /// always agree.
            /// </summary>
            object IEnumerator<object>.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            object IEnumerator.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            /// <summary>
            /// The state is read and set to -1 before any cleanup, so a second Dispose does
            /// nothing. Only state 1 needs cleanup: the request is disposed inside a finally that
            /// then calls EndLoading, so the owner's Loading flag is cleared even if disposing the
            /// request throws.
            /// </summary>
            [DebuggerHidden]
            public void Dispose()
            {
                uint previousState = (uint)this.currentState;
                this.currentState = -1;
                switch (previousState)
                {
                    case 1u:
                        try
                        {
                            try
                            {
                            }
                            finally
                            {
                                if (this.request != null)
                                {
                                    ((IDisposable)this.request).Dispose();
                                }
                            }
                        }
                        finally
                        {
                            this.EndLoading();
                        }
                        break;
                }
            }

            [DebuggerHidden]
            public void Reset()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Clears the popup's Loading flag, which is the only owner state this enumerator
            /// touches here.
            /// </summary>
            private void EndLoading()
            {
                this.owner.Loading = false;
            }

            /// <summary>
            /// Disposed by Dispose when the enumerator is abandoned in state 1.
            /// </summary>
            internal HttpRequest request;

            /// <summary>
            /// -1 once disposed; state 1 is the only state in which Dispose releases request and
            /// calls EndLoading.
            /// </summary>
            internal int currentState;

            internal object current;

            /// <summary>
            /// The popup whose Loading flag EndLoading resets.
            /// </summary>
            internal RankingResultRewardPopup owner;
        }
    }
}
