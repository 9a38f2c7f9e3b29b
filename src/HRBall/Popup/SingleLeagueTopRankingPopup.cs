/*
 * Shows the league's top player for each batting and pitching stat on Batter and Pitcher tabs.
 * Open stores the standings, the schedule and its topPlayers, then shows the layer and selects a
 * tab. The first show wires tab sounds and the record button, and resets every card slot to use
 * OnLongPressCard. Each show redraws every child under "Batter" and "Pitcher", whose names must
 * parse as PlayerStatType. A long press opens a big card from local data for the user's team, or
 * fetches an AI team's player over HTTP first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.UI;
using HRBall.Components;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Popup
{
    public class SingleLeagueTopRankingPopup : NGUIPopup
    {
        /// <summary>
        /// Set by Open and read later by the show handlers and the record button, so Open must run
        /// before the popup is drawn.
        /// </summary>
        private StandingData standingData;
        private SingleLeagueSchedule scheduleData;
        
        /// <summary>
        /// Keyed by stat type. A null value means the stat has no leader, and its slot is drawn
        /// dimmed.
        /// </summary>
        private Dictionary<PlayerStatType, SingleLeagueStatTopPlayer> topPlayers;

        public PopupState Open(StandingData data, SingleLeagueSchedule schedule, Tabs tabs)
        {
            standingData = new StandingData();
            scheduleData = schedule;
            
            standingData = data;
            topPlayers = schedule.topPlayers;
            
            ShowLayer();
            LayerUtils.SelectTab(this, tabs);
            return state;
        }

        #region Activity Event Handling
        protected override void OnFirstShow()
        {
            LayerUtils.SetupTabs<Tabs>(this);
            EventDelegate.Add(Find<UIButton>("TabButtons/Batter").onClick, () => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03"));
            EventDelegate.Add(Find<UIButton>("TabButtons/Pitcher").onClick, () => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03"));

            EventDelegate.Add(Find<UIButton>("RecordBtn").onClick, OnClickRecordBtn);
            InitCard();
        }

        protected override void OnShow()
        {
            // Each child name must exactly match a PlayerStatType member, or Enum.Parse throws,
            // and topPlayers must hold that key, or the dictionary indexer throws.
            foreach (Transform o in transform.Find("Batter"))
            {
                DrawTopRecord((PlayerStatType)Enum.Parse(typeof(PlayerStatType), o.name), PositionGroup.BATTER);
            }
            foreach (Transform o in transform.Find("Pitcher"))
            {
                DrawTopRecord((PlayerStatType)Enum.Parse(typeof(PlayerStatType), o.name), PositionGroup.PITCHER);
            }
        }

        /// <summary>
        /// Runs once from OnFirstShow. The built-in long press is turned off and the handler list
        /// is cleared before adding OnLongPressCard, so each card has a single custom handler.
        /// </summary>
        private void InitCard()
        {
            foreach (Transform o in transform.Find("Batter"))
            {
                Find<DataHolder>("Batter/{0}/Card", o.name).Data = null;
                Find<PlayerCardSlot>("Batter/{0}/Card", o.name).Card.LongPressAction = PlayerRenderer.LongPressActions.None;
                Find<DataHolder>("Batter/{0}/Card", o.name).OnEvent.Clear();
                Find<DataHolder>("Batter/{0}/Card", o.name).OnEvent.Add(new DataEvents
                {
                    OnLongPress = OnLongPressCard
                });
            }
            foreach (Transform o in transform.Find("Pitcher"))
            {
                Find<DataHolder>("Pitcher/{0}/Card", o.name).Data = null;
                Find<PlayerCardSlot>("Pitcher/{0}/Card", o.name).Card.LongPressAction = PlayerRenderer.LongPressActions.None;
                Find<DataHolder>("Pitcher/{0}/Card", o.name).OnEvent.Clear();
                Find<DataHolder>("Pitcher/{0}/Card", o.name).OnEvent.Add(new DataEvents
                {
                    OnLongPress = OnLongPressCard
                });
            }
        }

        /// <summary>
        /// A card holds either a Player (the user's own copy) or a PlayerOrigin, as set by
        /// DrawTopRecord. One of the two casts is null, and the lookup matches whichever is set.
        /// </summary>
        private void OnLongPressCard(DataEventSource source)
        {
            var card = source as DataHolder;
            var data = card.Data as Player;
            var data1 = card.Data as PlayerOrigin;
            var player = GetSingleLeagueStatTopPlayer(data, data1);

            // Players on the user's team open from the local data. Any other team's player is
            // fetched from the server by team and player id.
            if (player.teamId == CommonData.team.userId)
            {
                if (data != null)
                {
                    UIManager.Instance.Popup<PlayerBigCardPopup>().Open(data, PlayerRenderer.LongPressActions.BigCard);
                }
                else
                {
                    UIManager.Instance.Popup<PlayerBigCardPopup>().Open(data1);
                }
            }
            else
            {
                StartCoroutine(GetAiPlayer(player.teamId, player.playerId));
            }
        }

        /// <summary>
        /// Scans the top players in dictionary order, skipping empty stats. It returns the first
        /// entry whose playerId matches the Player's id or whose playerOriginId matches the origin
        /// id, and null when none match.
        /// </summary>
        private SingleLeagueStatTopPlayer GetSingleLeagueStatTopPlayer(Player player = null, PlayerOrigin playerOrigin = null)
        {
            foreach (var value in topPlayers.Values)
            {
                if (value == null) continue;
                if (player != null && value.playerId == player.id)
                {
                    return value;
                }

                if (playerOrigin != null && value.playerOriginId == playerOrigin.playerOriginId)
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets Loading while the request runs. The finally clears it on every exit, including the
        /// early yield break on failure.
        /// </summary>
        private IEnumerator GetPlayerDetailInfo(long userId, long playerId)
        {
            Loading = true;
            try
            {
                using (var req = HttpApi.Call("TeamInfoPlayerDetail", "userId", userId, "playerId", playerId))
                {
                    yield return req.Send();
                    // A failed request ends quietly with no popup.
                    if (!req.IsSucceeded) yield break;

                    var res = req.DictPrm<Player>("playerDetail");
                    UIManager.Instance.Popup<PlayerBigCardPopup>().Open(res, PlayerRenderer.LongPressActions.BigCard);
                }
            }
            finally
            {
                Loading = false;
            }
        }
        /// <summary>
        /// Asks the server for the AI team's player. On a failed request or a null payload it stops
        /// without a popup, and the finally clears Loading either way.
        /// </summary>
        private IEnumerator GetAiPlayer(long aiTeamId, long playerId)
        {
            Loading = true;
            try
            {
                using (var req = HttpApi.Call("GameFreeleagueMatchScheduleAiPlayers", "aiTeamId", aiTeamId, "playerId", playerId))
                {
                    yield return req.Send();
                    if (!req.IsSucceeded) yield break;

                    // The AI team's player, shown on the big card.
                    var player = req.DictPrm<PlayerOrigin>("aiPlayerStats");
                    if (player == null) yield break;
                    UIManager.Instance.Popup<PlayerBigCardPopup>().Open(player);
                }
            }
            finally
            {
                Loading = false;
            }
        }


        #endregion

        #region Components Event Handling

        /// <summary>
        /// Builds paths such as "Batter/HR/Record". It restores alpha to 1 first because an earlier
        /// draw of an empty stat may have dimmed the slot to 0.3.
        /// </summary>
        private void DrawTopRecord(PlayerStatType playerStatType, PositionGroup positionGroup)
        {
            var positionString = positionGroup == PositionGroup.BATTER ? "Batter" : "Pitcher";
            Find<UISprite>("{0}/{1}/Record", positionString, playerStatType).alpha = 1f;
            Find<UILabel>("{0}/{1}/Name", positionString, playerStatType).alpha = 1f;
            if (topPlayers[playerStatType] != null)
            {
                var isCurrentTeam = topPlayers[playerStatType].teamId == CommonData.team.userId;
                var myPlayer = CommonData.FindPlayer(topPlayers[playerStatType].playerId);
                Find("{0}/{1}/On", positionString, playerStatType).SetActive(isCurrentTeam);

                // The local Player is used only when the leader is on the user's team and is found
                // locally. Otherwise the card gets the PlayerOrigin for playerOriginId.
                if (isCurrentTeam && myPlayer != null) 
                {
                    Find<DataHolder>("{0}/{1}/Card", positionString, playerStatType).Data = myPlayer;
                }
                else
                {
                    Find<DataHolder>("{0}/{1}/Card", positionString, playerStatType).Data = CommonData.FindPlayerOrigin(topPlayers[playerStatType].playerOriginId); ;
                }
                
                // The team name comes from the schedule's gameTeams entry whose userId equals the
                // leader's teamId.
                Find<UILabel>("{0}/{1}/Record/TeamName", positionString, playerStatType).text = scheduleData.gameTeams.Find(p => p.team.userId == topPlayers[playerStatType].teamId).team.name;

                // HR, WR and OBP use the rate format with no leading zero. ERA uses two fixed
                // decimals, so 3.456 shows "3.46". Every other stat is cast to int, which
                // truncates, so 12.9 shows "12".
                if (playerStatType == PlayerStatType.HR || playerStatType == PlayerStatType.WR || playerStatType == PlayerStatType.OBP)
                {
                    Find<UILabel>("{0}/{1}/Record/Value", positionString, playerStatType).text = string.Format("{0:.##0}", topPlayers[playerStatType].value);
                }
                else if (playerStatType == PlayerStatType.ERA)
                {
                    Find<UILabel>("{0}/{1}/Record/Value", positionString, playerStatType).text = string.Format("{0:F2}", topPlayers[playerStatType].value);
                }
                else
                {
                    Find<UILabel>("{0}/{1}/Record/Value", positionString, playerStatType).text = string.Format("{0}", (int)topPlayers[playerStatType].value);
                }
            }
            else
            {
                // No leader: the card and team name are cleared and the slot is dimmed to 0.3.
                Find<DataHolder>("{0}/{1}/Card", positionString, playerStatType).Data = null;
                Find<UILabel>("{0}/{1}/Record/TeamName", positionString, playerStatType).text = string.Empty;
                Find<UISprite>("{0}/{1}/Record", positionString, playerStatType).alpha = 0.3f;
                // Looks up Name as a UILabel, matching the reset above.
                Find<UILabel>("{0}/{1}/Name", positionString, playerStatType).alpha = 0.3f;
            }
        }

        /// <summary>
        /// Passes the stored standings and schedule on and opens the ranking popup on its Team tab.
        /// </summary>
        private void OnClickRecordBtn()
        {
            UIManager.Instance.Popup<SingleLeagueRankingPopup>().Open(standingData, scheduleData, SingleLeagueRankingPopup.Tabs.Team);
        }

        #endregion

        #region Data Class

        /// <summary>
        /// Member names match the "TabButtons/Batter" and "TabButtons/Pitcher" buttons and the two
        /// child containers drawn on show.
        /// </summary>
        public enum Tabs
        {
            Batter = 1,
            Pitcher = 2,
        }

        #endregion
    }
}
