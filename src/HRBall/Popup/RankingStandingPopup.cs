/*
 * Shows ranking standings in three tabs, Top, My and Friend, each backed by its own data scroll
 * list with the same row create and render callbacks. The static Open fetches the standings over
 * HTTP and passes them to the instance Open, which stores them, fills the header with the player's
 * own team and starts on the Top tab. Switching tabs changes only the header rank: the Friend tab
 * shows the player's rank within the friend list. Row buttons open team info, and long-pressing a
 * row's card starts a routine for that team's main player.
 */
namespace HRBall.Popup
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using DataModel;
    using HRBall;
    using HRBall.Components;
    using Valvador.Data;
    using Valvador.Http;
    using Valvador.NGUI;
    using Valvador.UI;
    using UnityEngine;

    public partial class RankingStandingPopup : NGUIPopup
    {
        /// <summary>
        /// Stored by Open and read by SelectTab on every tab switch.
        /// </summary>
        private RankingStandingData standingsData;

        /// <summary>
        /// Handed to LayerUtils.SetupTabs and SelectTab; Open always starts on Top.
        /// </summary>
        private enum Tabs
        {
            Top,
            My,
            Friend
        }

        /// <summary>
        /// Requests the standings and opens the popup only when the response arrives.
        /// </summary>
        public static void Open()
        {
            UIManager.Instance.WaitForResponse(HttpApi.GetRankingStanding(), delegate (RankingStandingData res)
            {
                UIManager.Instance.Popup<RankingStandingPopup>().Open(res);
            });
        }

        public PopupState Open(RankingStandingData data)
        {
            // The popup is shown before the lists get data.
            this.ShowPopup();
            // Only the Top and Friend lists return to the start; the My list keeps its scroll
            // position.
            this.Find<DataScrollPanel>("Top/ListPanel/Scroll/Data").ResetPosition();
            this.Find<DataScrollPanel>("Friend/ListPanel/Scroll/Data").ResetPosition();
            this.standingsData = data;
            this.RenderMyStanding(data.myRankingTeam);
            // Empty placeholders appear for zero entries; the My tab has no placeholder.
            this.Find("Top/Empty").SetActive(this.standingsData.topRankingTeams.Count <= 0);
            this.Find("Friend/Empty").SetActive(this.standingsData.friendRankingTeams.Count <= 0);
            this.Find<DataHolder>("Top/ListPanel/Scroll/Data").Data = this.standingsData.topRankingTeams;
            this.Find<DataHolder>("My/ListPanel/Scroll/Data").Data = this.standingsData.myRankAroundTeams;
            this.Find<DataHolder>("Friend/ListPanel/Scroll/Data").Data = this.standingsData.friendRankingTeams;
            // The popup's own object is passed as the tab source.
            this.SelectTab(base.gameObject, Tabs.Top);
            return this.state;
        }

        /// <summary>
        /// Runs once, binding tab switching and giving all three lists the same create and render
        /// callbacks.
        /// </summary>
        protected override void OnFirstShow()
        {
            LayerUtils.SetupTabs<Tabs>(this, new Action<GameObject, Tabs>(this.SelectTab));
            this.Find<DataScrollPanel>("Top/ListPanel/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderStandingItems);
            this.Find<DataScrollPanel>("My/ListPanel/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderStandingItems);
            this.Find<DataScrollPanel>("Friend/ListPanel/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderStandingItems);
            this.Find<DataScrollPanel>("Top/ListPanel/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.CreateStandingItems);
            this.Find<DataScrollPanel>("My/ListPanel/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.CreateStandingItems);
            this.Find<DataScrollPanel>("Friend/ListPanel/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.CreateStandingItems);
        }

        private void SelectTab(GameObject go, Tabs selectedTab)
        {
            // Checks which tab is being selected, so the rank label reflects the tab chosen.
            if (selectedTab == Tabs.Friend)
            {
                // The friend-list entry whose teamId equals the current user's id; the header
                // shows "0" when the user is not in the list.
                RankingTeam rankingTeam = this.standingsData.friendRankingTeams.Find((RankingTeam p) => p.teamId == CommonData.user.id);
                this.Find<UILabel>("Common/Rank").text = rankingTeam == null
                    ? "0"
                    : this.standingsData.friendRankingTeams.Find((RankingTeam p) => p.teamId == CommonData.user.id)
                        .rank.ToString();
            }
            else
            {
                // The Top and My tabs both show the overall rank from myRankingTeam.
                this.Find<UILabel>("Common/Rank").text = this.standingsData.myRankingTeam.rank.ToString();
            }
            LayerUtils.SelectTab(go, selectedTab);
        }

        /// <summary>
        /// Runs once per newly created row. It wires InfoBtn to open team info, turns off the
        /// card's own long-press action and gives the slot a single long-press handler.
        /// </summary>
        private void CreateStandingItems(GameObject go)
        {
            EventDelegate.Add(UIUtils.Find<UIButton>(go, "InfoBtn").onClick, delegate
            {
                this.OnClickTeamInfoBtn(go);
            });
            UIUtils.Find<PlayerCardSlot>(go, "Slot").Card.LongPressAction = PlayerRenderer.LongPressActions.None;
            // The slot's event list is cleared first, so only OnLongPressCard handles its long
            // press.
            UIUtils.Find<DataHolder>(go, "Slot").OnEvent.Clear();
            UIUtils.Find<DataHolder>(go, "Slot").OnEvent.Add(new DataEvents
            {
                OnLongPress = new Action<DataEventSource>(this.OnLongPressCard)
            });
        }

        /// <summary>
        /// Reads the team that RenderStandingItem stored in the slot's DataHolder and starts the
        /// player-detail routine with its teamId and mainPlayerId.
        /// </summary>
        private void OnLongPressCard(DataEventSource source)
        {
            DataHolder dataHolder = source as DataHolder;
            RankingTeam rankingTeam = dataHolder.Data as RankingTeam;
            this.StartCoroutine(this.GetPlayerDetailInfo(rankingTeam.teamId, rankingTeam.mainPlayerId));
        }

        /// <summary>
        /// Reads the team from the row root's own DataHolder, not the Slot's, and opens team info
        /// for its teamId.
        /// </summary>
        private void OnClickTeamInfoBtn(GameObject go)
        {
            DataHolder dataHolder = go.GetComponent<DataHolder>();
            RankingTeam rankingTeam = dataHolder.Data as RankingTeam;
            TeamInfoPopup.Open(rankingTeam.teamId, null);
        }

        /// <summary>
        /// Fills the header from the player's own team; SelectTab later overwrites the rank label
        /// for the Friend tab.
        /// </summary>
        private void RenderMyStanding(RankingTeam myRankTeam)
        {
            UIUtils.Find<UILabel>(base.gameObject, "Common/Rank").text = myRankTeam.rank.ToString();
            UIUtils.Find<UILabel>(base.gameObject, "Common/TotalScore").text = myRankTeam.diff.ToString();
            UIUtils.Find<UILabel>(base.gameObject, "Common/AddScore").text = myRankTeam.r.ToString();
            UIUtils.Find<UILabel>(base.gameObject, "Common/MinusScore").text = myRankTeam.er.ToString();
            UIUtils.Find<UILabel>(base.gameObject, "Common/Star").text = myRankTeam.star.ToString();
            // The localized format receives game, win, lose and draw in that order.
            UIUtils.Find<UILabel>(base.gameObject, "Common/Result").Text(Localization.Get("rankMatch_play_text15"), myRankTeam.game,
                myRankTeam.win, myRankTeam.lose, myRankTeam.draw);
        }

        private void RenderStandingItems(GameObject go, object value)
        {
            RankingTeam team = value as RankingTeam;
            this.RenderStandingItem(go, team);
        }

        /// <summary>
        /// Fills one row and stores the team in the slot's DataHolder for OnLongPressCard.
        /// </summary>
        private void RenderStandingItem(GameObject go, RankingTeam team)
        {
            UIUtils.Find<UILabel>(go, "Rank").text = team.rank.ToString();
            UIUtils.Find<UILabel>(go, "TotalScore").text = team.diff.ToString();
            UIUtils.Find<UILabel>(go, "AddScore").text = team.r.ToString();
            UIUtils.Find<UILabel>(go, "MinusScore").text = team.er.ToString();
            UIUtils.Find<UILabel>(go, "Star").text = team.star.ToString();
            // Team power is shown with grouping, so 1234567 becomes "1,234,567".
            UIUtils.Find<UILabel>(go, "TP").text = string.Format("{0:#,##0}", team.teamPower);
            UIUtils.Find<UILabel>(go, "Name").text = team.teamName;
            SpriteStyles.SmallTeamLogo(UIUtils.Find<UISprite>(go, "Logo"), team.preferedTeam);
            UIUtils.Find<DataHolder>(go, "Slot").Data = team;
            UIUtils.Find<UILabel>(go, "Grade").Text(Localization.Get("rankMatch_rankTable_text09"), team.grade);
            UIUtils.Find<UILabel>(go, "Result").Text(Localization.Get("rankMatch_play_text07"), team.win, team.lose, team.draw);
            // Marks the row that belongs to the current user.
            UIUtils.Find(go, "Mine").SetActive(team.teamId == CommonData.user.id);
            // A title appears only for a nonzero level, with the frame texture named from that
            // level in two digits: level 3 loads spacial_title_frame_03.
            UIUtils.Find(go, "Title").SetActive(team.title.level != 0);
            if (team.title.level != 0)
            {
                UIUtils.Find<UITexture>(go, "Title").mainTexture =
                    Valvador.Resource.ResourceLoader.Instance.LoadFrom<Texture>("common",
                        string.Format("spacial_title_frame_{0:D2}", team.title.level));
                UIUtils.Find<UILabel>(go, "Title/Header").text = team.title.header;
                UIUtils.Find<UILabel>(go, "Title/Title").text = team.title.title;
            }
        }

        [DebuggerHidden]
        private IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            RankingStandingPopup.PlayerDetailInfoRoutine routine = new RankingStandingPopup.PlayerDetailInfoRoutine();
            routine.userId = userId;
            routine.playerId = playerId;
            routine.initialUserId = userId;
            routine.initialPlayerId = playerId;
            routine.owner = this;
            return routine;
        }

        private sealed partial class PlayerDetailInfoRoutine : IDisposable, IEnumerator, IEnumerator<object>
        {
            public PlayerDetailInfoRoutine()
            {
            }

            /// <summary>
            /// Both Current properties return the same field.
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
            /// Clears the popup's Loading flag.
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
            /// -1 once disposed; state 1 is the only state Dispose cleans up.
            /// </summary>
            internal int currentState;

            internal object current;

            /// <summary>
            /// Copies of the constructor arguments kept next to the working userId and playerId
            /// fields.
            /// </summary>
            internal long initialUserId;

            internal long initialPlayerId;

            internal RankingStandingPopup owner;

            internal long userId;

            internal long playerId;
        }
    }
}
