/*
 * Shows a single league result: one page of top batters per stat, then one of top pitchers, then a
 * reward message before closing. Open stores the schedule, its round rewards and its top-player
 * map and zeroes the two counters. OnShow draws both pages through DrawTopRecord, which fills each
 * card slot and counts the stats led by the user's own team; those counts then shape the gold
 * labels and the final message. Long-pressing a card opens a big card from local data for the
 * user's team, or fetches the player from the server for another team. The ranking buttons fetch
 * standings and open the ranking popup.
 */
using System.Collections;
using System.Collections.Generic;
using HRBall.Components;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using Player = HRBall.DataModel.Player;

namespace HRBall.Popup
{
    public class SingleLeagueResultPopup : NGUIPopup
    {
        private SingleLeagueSchedule schedule;
        private Dictionary<PlayerStatType, SingleLeagueStatTopPlayer> topPlayers;
        private List<HRBall.DataModel.Item> roundRewards;

        /// <summary>
        /// Number of batter stats led by the user's team. DrawTopRecord increments it and Open
        /// resets it to zero.
        /// </summary>
        private int countBatter;
        /// <summary>
        /// Number of pitcher stats led by the user's team, kept the same way as countBatter.
        /// </summary>
        private int countPitcher;

        /// <summary>
        /// Must run before the popup is shown, because OnShow reads these fields. The counters are
        /// zeroed here and only increased by DrawTopRecord.
        /// </summary>
        public PopupState Open(SingleLeagueSchedule schedule)
        {
            this.schedule = schedule;
            roundRewards = schedule.roundRewards;
            topPlayers = schedule.topPlayers;

            countBatter = 0;
            countPitcher = 0;

            return ShowPopup();
        }

        /// <summary>
        /// Wires the Next button and the card slots. Each ranking button opens the ranking popup on
        /// its own tab.
        /// </summary>
        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Frame/NextBtn").onClick, OnClickNextBtn);
            EventDelegate.Add(Find<UIButton>("TopPlayerBatter/RankingBtn").onClick, delegate()
            {
                OnClickRankingBtn(SingleLeagueRankingPopup.Tabs.Batter);
            });
            EventDelegate.Add(Find<UIButton>("TopPlayerPitcher/RankingBtn").onClick, delegate()
            {
                OnClickRankingBtn(SingleLeagueRankingPopup.Tabs.Pitcher);    
            });
            InitCard();
        }

        protected override void OnShow()
        {
            // Drawing has to come first, because DrawTopRecord increments countBatter and
            // countPitcher, which the labels below read.
            DrawTopPlayerBatter();
            DrawTopPlayerPitcher();

            string getGoldInfo = string.Empty;
            // With no batter stat led by the user's team, the plain text is used; otherwise the
            // count fills the format. For example, 2 titles formats text21 with 2.
            if (countBatter <= 0)
            {
                getGoldInfo = Localization.Get("singleLeague_award_text17");
            }
            else
            {
                getGoldInfo = string.Format(Localization.Get("singleLeague_award_text21"), countBatter);
            }
           
            Find<UILabel>("TopPlayerBatter/GetGoldInfo").text = getGoldInfo;

            if (countPitcher <= 0)
            {
                getGoldInfo = Localization.Get("singleLeague_award_text17");
            }
            else
            {
                getGoldInfo = string.Format(Localization.Get("singleLeague_award_text22"), countPitcher);
            }

            Find<UILabel>("TopPlayerPitcher/GetGoldInfo").text = getGoldInfo;

            // The batter page is shown first, and the Next button switches to the pitcher page.
            Find("TopPlayerBatter").SetActive(true);
            Find("TopPlayerPitcher").SetActive(false);
        }

        /// <summary>
        /// Every child of each page except Title, GetGoldInfo and RankingBtn is treated as a stat
        /// card with a Slot. Each slot is emptied and its card's own long-press action is turned
        /// off. Its event list is cleared before OnLongPressCard is added, so the slot ends up with
        /// exactly one long-press handler.
        /// </summary>
        private void InitCard()
        {
            foreach (Transform tr in transform.Find("TopPlayerBatter"))
            {
                if (tr.name == "Title") continue;
                if (tr.name == "GetGoldInfo") continue;
                if (tr.name == "RankingBtn") continue;

                Find<DataHolder>("TopPlayerBatter/{0}/Slot", tr.name).Data = null;
                Find<PlayerCardSlot>("TopPlayerBatter/{0}/Slot", tr.name).Card.LongPressAction = PlayerRenderer.LongPressActions.None;
                Find<DataHolder>("TopPlayerBatter/{0}/Slot", tr.name).OnEvent.Clear();
                Find<DataHolder>("TopPlayerBatter/{0}/Slot", tr.name).OnEvent.Add(new DataEvents { OnLongPress = OnLongPressCard });
            }

            foreach (Transform tr in transform.Find("TopPlayerPitcher"))
            {
                if (tr.name == "Title") continue;
                if (tr.name == "GetGoldInfo") continue;
                if (tr.name == "RankingBtn") continue;

                Find<DataHolder>("TopPlayerPitcher/{0}/Slot", tr.name).Data = null;
                Find<PlayerCardSlot>("TopPlayerPitcher/{0}/Slot", tr.name).Card.LongPressAction = PlayerRenderer.LongPressActions.None;
                Find<DataHolder>("TopPlayerPitcher/{0}/Slot", tr.name).OnEvent.Clear();
                Find<DataHolder>("TopPlayerPitcher/{0}/Slot", tr.name).OnEvent.Add(new DataEvents { OnLongPress = OnLongPressCard });
            }
        }

        /// <summary>
        /// The slot holds either a Player or a PlayerOrigin, as set by DrawTopRecord. The matching
        /// top-player entry decides whether the card opens from local data or is fetched from the
        /// server.
        /// </summary>
        private void OnLongPressCard(DataEventSource source)
        {
            var holder = source as DataHolder;
            Player player = holder.Data as Player;
            HRBall.DataModel.PlayerOrigin playerOrigin = holder.Data as HRBall.DataModel.PlayerOrigin;
            SingleLeagueStatTopPlayer topPlayer = GetSingleLeagueStatTopPlayer(player, playerOrigin);

            // For the user's own team, the big card opens from the held data, and only a Player
            // gets the BigCard long-press action.
            if (topPlayer.teamId == CommonData.team.userId)
            {
                if (player != null)
                {
                    UIManager.Instance.Popup<PlayerBigCardPopup>().Open(player, PlayerRenderer.LongPressActions.BigCard);
                }
                else
                {
                    UIManager.Instance.Popup<PlayerBigCardPopup>().Open(playerOrigin);
                }
            }
            else
            {
                // For any other team, the entry's teamId is sent as the AI team id, together with
                // the player id.
                StartCoroutine(GetAiPlayer(topPlayer.teamId, topPlayer.playerId));
            }
        }

        /// <summary>
        /// Returns the first non-null entry whose playerId matches the Player or whose
        /// playerOriginId matches the PlayerOrigin, in dictionary order, or null when none matches.
        /// </summary>
        private SingleLeagueStatTopPlayer GetSingleLeagueStatTopPlayer(Player player = null, HRBall.DataModel.PlayerOrigin playerOrigin = null)
        {
            foreach (var topPlayer in topPlayers.Values)
            {
                if (topPlayer == null) continue;
                if (player != null && topPlayer.playerId == player.id)
                {
                    return topPlayer;
                }
                else if (playerOrigin != null && topPlayer.playerOriginId == playerOrigin.playerOriginId)
                {
                    return topPlayer;
                }
            }

            return null;
        }

        /// <summary>
        /// The first press flips from the batter page to the pitcher page. The second press builds
        /// the reward message and closes this popup once the message popup is closed.
        /// </summary>
        private void OnClickNextBtn()
        {
            if (Find("TopPlayerBatter").activeSelf)
            {
                Find("TopPlayerBatter").SetActive(false);
                Find("TopPlayerPitcher").SetActive(true);
            }
            else
            {
                string topRecordRewards = string.Empty;
                string rankingRewards = string.Empty;

                if (roundRewards != null && roundRewards.Count > 0)
                {
                    // Builds one line per reward item, joined by newlines with no trailing
                    // newline. ASSET items show the name and amount, and other items show "x"
                    // before the amount. For example, an amount of 1500 gives "name 1,500" or
                    // "name x1,500".
                    for (int i = 0; i < roundRewards.Count; ++i)
                    {
                        if (roundRewards[i].itemType == ItemType.ASSET.ToString())
                        {
                            rankingRewards += string.Format("{0} {1:#,##0}", roundRewards[i].resourceInfo.itemNameJp, roundRewards[i].amount);
                        }
                        else
                        {
                            rankingRewards += string.Format("{0} x{1:#,##0}", roundRewards[i].resourceInfo.itemNameJp, roundRewards[i].amount);
                        }
                        if (i != roundRewards.Count - 1) rankingRewards += "\n";
                    }
                }
                else
                {
                    rankingRewards = Localization.Get("singleLeague_award_text06");
                }

                // Uses the total of both counters. For example, 2 batter titles and 1 pitcher
                // title format text09 with 3.
                if ((countBatter + countPitcher) <= 0)
                {
                    topRecordRewards = Localization.Get("singleLeague_award_text17");
                }
                else
                {
                    topRecordRewards = string.Format(Localization.Get("singleLeague_award_text09"), countBatter + countPitcher);
                }

                // The top-record line, a blank line, then the reward lines.
                string message = string.Format("{0}\n\n{1}", topRecordRewards, rankingRewards);

                // An extra line wrapped in an NGUI color tag, closed by [-], is appended only when
                // there are round rewards.
                if (roundRewards != null && roundRewards.Count > 0)
                {
                    message = string.Format("{0}\n\n[00B0FFFF]{1}[-]", message, Localization.Get("mission_daily_text08"));
                }

                PopupState popup = UIManager.Instance.Popup<MessagePopup>().Open(message, false);
                // Closing the message popup also closes this result popup.
                popup.OnClose = (p) =>
                {
                    this.Close();
                };
            }
        }

        private void OnClickRankingBtn(SingleLeagueRankingPopup.Tabs tabs)
        {
            StartCoroutine(GetSingleStandings(tabs));
        }

        private void DrawTopPlayerBatter()
        {
            // When the schedule has no roundRewards list, nothing is drawn and the counters stay
            // zero, so the gold labels show the plain text.
            if (roundRewards == null) return;

            // Each stat maps to a child of TopPlayerBatter named after the enum value, for example
            // "TopPlayerBatter/HR/Slot".
            DrawTopRecord(PlayerStatType.BA, PositionGroup.BATTER);
            DrawTopRecord(PlayerStatType.HR, PositionGroup.BATTER);
            DrawTopRecord(PlayerStatType.RBI, PositionGroup.BATTER);
            DrawTopRecord(PlayerStatType.H, PositionGroup.BATTER);
            DrawTopRecord(PlayerStatType.SB, PositionGroup.BATTER);
            DrawTopRecord(PlayerStatType.OBP, PositionGroup.BATTER);
        }

        private void DrawTopPlayerPitcher()
        {
            if (roundRewards == null) return;

            DrawTopRecord(PlayerStatType.ERA, PositionGroup.PITCHER);
            DrawTopRecord(PlayerStatType.W, PositionGroup.PITCHER);
            DrawTopRecord(PlayerStatType.WR, PositionGroup.PITCHER);
            DrawTopRecord(PlayerStatType.SV, PositionGroup.PITCHER);
            DrawTopRecord(PlayerStatType.HLDP, PositionGroup.PITCHER);
            DrawTopRecord(PlayerStatType.SO, PositionGroup.PITCHER);
        }

        /// <summary>
        /// Paths are built from the group and the enum name, so BATTER with HR gives
        /// "TopPlayerBatter/HR/...". The icon and title are reset to full opacity first, because
        /// the no-leader branch dims them to 0.3.
        /// </summary>
        private void DrawTopRecord(PlayerStatType playerStatType, PositionGroup positionGroup)
        {
            var batterPitcher = positionGroup == PositionGroup.BATTER ? "Batter" : "Pitcher";

            Find<UISprite>("TopPlayer{0}/{1}/Sprite", batterPitcher, playerStatType).alpha = 1.0f;
            Find<UILabel>("TopPlayer{0}/{1}/Title", batterPitcher, playerStatType).alpha = 1.0f;

            // The map is indexed directly, so every drawn stat must be a key in topPlayers; a
            // missing key throws KeyNotFoundException. A null value means the stat has no leader.
            if (topPlayers[playerStatType] != null)
            {
                bool isMyTeam = topPlayers[playerStatType].teamId == CommonData.team.userId;
                Player info = CommonData.FindPlayer(topPlayers[playerStatType].playerId);

                if (isMyTeam && positionGroup == PositionGroup.BATTER) countBatter++;
                if (isMyTeam && positionGroup == PositionGroup.PITCHER) countPitcher++;

                Find("TopPlayer{0}/{1}/MyTeam", batterPitcher, playerStatType).SetActive(isMyTeam);
                // The user's own player is shown from local data when it is found. Otherwise,
                // whether it belongs to another team or is missing locally, the slot gets the
                // PlayerOrigin, and OnLongPressCard tells the two apart by type.
                if (isMyTeam && info != null)
                {
                    Find<DataHolder>("TopPlayer{0}/{1}/Slot", batterPitcher, playerStatType).Data = info;
                }
                else
                {
                    Find<DataHolder>("TopPlayer{0}/{1}/Slot", batterPitcher, playerStatType).Data = CommonData.FindPlayerOrigin(topPlayers[playerStatType].playerOriginId);
                }

                // The label shows the leader's team name, looked up in the schedule's gameTeams by
                // teamId.
                Find<UILabel>("TopPlayer{0}/{1}/Name", batterPitcher, playerStatType).text = schedule.gameTeams.Find(p => p.team.userId == topPlayers[playerStatType].teamId).team.name;

                // Rate stats use three decimals with no leading zero, so 0.3125 becomes ".313".
                // ERA uses two decimals, so 3.456 becomes "3.46". Counting stats are truncated to
                // int, so 12.9 becomes "12".
                if (playerStatType == PlayerStatType.BA
                    || playerStatType == PlayerStatType.WR
                    || playerStatType == PlayerStatType.OBP
                    )
                {
                    Find<UILabel>("TopPlayer{0}/{1}/Value", batterPitcher, playerStatType).text = string.Format("{0:.##0}", topPlayers[playerStatType].value);
                }
                else if (playerStatType == PlayerStatType.ERA)
                {
                    Find<UILabel>("TopPlayer{0}/{1}/Value", batterPitcher, playerStatType).text = string.Format("{0:F2}", topPlayers[playerStatType].value);
                }
                else
                {
                    Find<UILabel>("TopPlayer{0}/{1}/Value", batterPitcher, playerStatType).text = string.Format("{0}", (int)topPlayers[playerStatType].value);
                }
            }
            else
            {
                Find<DataHolder>("TopPlayer{0}/{1}/Slot", batterPitcher, playerStatType).Data = null;
                Find<UILabel>("TopPlayer{0}/{1}/Name", batterPitcher, playerStatType).text = string.Empty;
                Find<UISprite>("TopPlayer{0}/{1}/Sprite", batterPitcher, playerStatType).alpha = 0.3f;
                Find<UILabel>("TopPlayer{0}/{1}/Title", batterPitcher, playerStatType).alpha = 0.3f;
            }
        }

        /// <summary>
        /// Fetches standings and opens the ranking popup on the given tab; on an error the shared
        /// HTTP error handler runs instead. The finally block clears Loading whether the request
        /// fails, succeeds or the coroutine ends early.
        /// </summary>
        IEnumerator GetSingleStandings(SingleLeagueRankingPopup.Tabs tabs)
        {
            try
            {
                using (var request = HttpApi.Call("GetSingleStandings"))
                {
                    yield return StartCoroutine(request.Send());

                    if (request.IsError)
                    {
                        HRBall.Common.HRBallUIManager.HandleHttpError(request);
                        yield break;
                    }

                    if (request.IsSucceeded)
                    {
                        var Standings = request.DictPrm<StandingData>("standingData");
                        UIManager.Instance.Popup<SingleLeagueRankingPopup>().Open(Standings, schedule, tabs);

                        yield break;
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            try
            {
                using (var request = HttpApi.Call("TeamInfoPlayerDetail", "userId", userId, "playerId", playerId))
                {
                    yield return StartCoroutine(request.Send());

                    if (request.IsError)
                    {
                        HRBall.Common.HRBallUIManager.HandleHttpError(request);
                        yield break;
                    }

                    if (request.IsSucceeded)
                    {
                        if (userId == CommonData.team.userId)
                        {
                            var player = request.DictPrm<HRBall.DataModel.Player>("playerDetail");
                            var contracts = request.DictPrm<List<HRBall.DataModel.PlayerContract>>("playerContracts");
                            UIManager.Instance.Popup<PlayerBigCardPopup>().Open(player, PlayerRenderer.LongPressActions.BigCard);
                            UIManager.Instance.Popup<PlayerBigCardPopup>().OpenContract(contracts);
                        }
                        else
                        {
                            var playerOrigin = request.DictPrm<HRBall.DataModel.PlayerOrigin>("playerDetail");
                            UIManager.Instance.Popup<PlayerBigCardPopup>().Open(playerOrigin);
                        }
                        yield break;
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Fetches the AI team's player stats by team id and player id, then shows them as a
        /// PlayerOrigin big card. Loading is cleared in finally, as in GetSingleStandings.
        /// </summary>
        IEnumerator GetAiPlayer(long aiTeamId, long playerId)
        {
            try
            {
                using (var request = HttpApi.Call("GameFreeleagueMatchScheduleAiPlayers", "aiTeamId", aiTeamId, "playerId", playerId))
                {
                    yield return StartCoroutine(request.Send());

                    if (request.IsError)
                    {
                        HRBall.Common.HRBallUIManager.HandleHttpError(request);
                        yield break;
                    }

                    if (request.IsSucceeded)
                    {
                        var playerOrigin = request.DictPrm<HRBall.DataModel.PlayerOrigin>("aiPlayerStats");

                        UIManager.Instance.Popup<PlayerBigCardPopup>().Open(playerOrigin);

                        yield break;
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
