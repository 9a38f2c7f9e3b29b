/*
 * Shows a popup with the in-game batting and pitching records of one finished league game, for
 * either team, across three pages of columns per tab. One of three Open overloads stores the game
 * data and the result object for a single, growth or ranking league game, then shows the layer.
 * Tab, team and page changes all end in SetInfo, which hands the chosen lineup's batters or
 * pitchers to every page's scroll panel and shows only the current page. The row draw callbacks
 * read each player's live stats directly, while the third page of each tab looks up league stats
 * through the result object that matches the league type. For ranking games, the opposing team's
 * league stats are built locally from its lineup, because they are read from this class's own
 * dictionaries instead.
 */
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections.Generic;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Popup
{
    /// <summary>
    /// 인게임 기록 보기
    /// </summary>
    public class InGameRecordPopup : NGUIPopup
    {
        /// <summary>
        /// Batter is the first member and so the default value, which is why currentTab starts as
        /// Batter before any tab is chosen.
        /// </summary>
        private enum Tabs
        {
            Batter,
            Pitcher,
        }

        /// <summary>
        /// Set by every Open overload; supplies the league type, which side is the user's team, and
        /// the team names shown on the selector buttons.
        /// </summary>
        private LeagueGameData leagueGameData;
        private IngameState ingameState;
        private SingleGameResult singleGameResult;
        private GrowthLeagueGameResult growthGameResult;
        private RankingGameResult rankingGameResult;

        /// <summary>
        /// Together with isAwaySelect, decides which lineup and which page counter SetInfo uses.
        /// </summary>
        private Tabs currentTab;
        /// <summary>
        /// True means the away team's lineup is listed. It starts true and is changed only by the
        /// team buttons, so it is not reset by Open.
        /// </summary>
        private bool isAwaySelect = true;

        /// <summary>
        /// Filled only for ranking games, keyed by player id, holding league stats for the opposing
        /// team's pitchers that are built from this game's lineup.
        /// </summary>
        private Dictionary<long, RankingPlayerStats> otherAgainstTeamPitcherRecords = new Dictionary<long, RankingPlayerStats>();
        private Dictionary<long, RankingPlayerStats> otherAgainstBatterRecords = new Dictionary<long, RankingPlayerStats>();

        //성장 선수
        private Player grwothPlayer = null;

        /// <summary>
        /// 타자 기록 1, 2, 3 페이지
        /// </summary>
        private int bt_page = 0;
        /// <summary>
        /// 투수 기록 1, 2, 3 페이지
        /// </summary>
        private int pt_page = 0;

        /// <summary>
        /// Single-league entry point. Both page counters are reset and the data is stored before
        /// ShowLayer, because SetInfo and the row callbacks read these fields.
        /// </summary>
        public PopupState Open(LeagueGameData leagueGameData, IngameState ingameState, SingleGameResult singleGameResult)
        {
            bt_page = 0;
            pt_page = 0;

            this.leagueGameData = leagueGameData;
            this.ingameState = ingameState;
            this.singleGameResult = singleGameResult;

            ShowLayer();

            return state;
        }

        /// <summary>
        /// Growth-league entry point; besides storing the result, it looks up the growth player so
        /// rows can show a badge for that player.
        /// </summary>
        public PopupState Open(LeagueGameData leagueGameData, IngameState ingameState, GrowthLeagueGameResult growthGameResult)
        {
            bt_page = 0;
            pt_page = 0;

            this.leagueGameData = leagueGameData;
            this.ingameState = ingameState;
            this.growthGameResult = growthGameResult;

            // The first player whose status is GROWTH_LEAGUE becomes the player marked with the
            // growth badge in every row drawer. If none is found, no row shows the badge.
            grwothPlayer = CommonData.players.Find(p => p.status == PlayerStatus.GROWTH_LEAGUE);

            ShowLayer();

            return state;
        }

        /// <summary>
        /// Ranking-league entry point. Here the opposing team's league stats are derived from the
        /// game itself, unlike the other two result types.
        /// </summary>
        public PopupState Open(LeagueGameData leagueGameData, IngameState ingameState, RankingGameResult rankingGameResult)
        {
            bt_page = 0;
            pt_page = 0;

            this.leagueGameData = leagueGameData;
            this.ingameState = ingameState;
            this.rankingGameResult = rankingGameResult;

            // Runs before ShowLayer so the two local dictionaries are filled before any third-page
            // row asks GetBatterLeaguePlayerStats or GetPitcherLeaguePlayerStats for them.
            SetOtherAgainstTeamRecord();
            ShowLayer();

            return state;
        }

        /// -------------------------------------

        protected override void OnFirstShow()
        {
            base.OnFirstShow();

            // Each tab click routes to SetCurrentTab, which redraws the popup for that tab.
            LayerUtils.SetupTabs<Tabs>(this, (go, tab) =>
            {
                SetCurrentTab(tab);
            });

            // Team and page buttons are wired once here, not in Open, so reopening the popup does
            // not add duplicate handlers.
            EventDelegate.Add(Find<UIButton>("TeamSelect/AwayBtn").onClick, OnClickAwayTeamBtn);
            EventDelegate.Add(Find<UIButton>("TeamSelect/HomeBtn").onClick, OnClickHomeTeamBtn);

            EventDelegate.Add(Find<UIButton>("Page/PrevBtn").onClick, OnClickPrevPageBtn);
            EventDelegate.Add(Find<UIButton>("Page/NextBtn").onClick, OnClickNextPageBtn);

            // Each of the six scroll panels gets its own drawer, since every page shows a
            // different set of columns for the same list of players.
            Find<DataScrollPanel>("Batter/Page_1/Info/Scroll/Data").RenderItem = OnDrawBatterPage1;
            Find<DataScrollPanel>("Batter/Page_2/Info/Scroll/Data").RenderItem = OnDrawBatterPage2;
            Find<DataScrollPanel>("Batter/Page_3/Info/Scroll/Data").RenderItem = OnDrawBatterPage3;

            Find<DataScrollPanel>("Pitcher/Page_1/Info/Scroll/Data").RenderItem = OnDrawPitcherPage1;
            Find<DataScrollPanel>("Pitcher/Page_2/Info/Scroll/Data").RenderItem = OnDrawPitcherPage2;
            Find<DataScrollPanel>("Pitcher/Page_3/Info/Scroll/Data").RenderItem = OnDrawPitcherPage3;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Every show starts on the batter tab. Page counters are reset by Open, not here,
            // because currentTab may already be Batter.
            SetCurrentTab(Tabs.Batter);
        }

        private void SetCurrentTab(Tabs tab)
        {
            // Pages reset only on a real tab switch, so clicking the already active tab keeps the
            // current page.
            if (currentTab != tab)
            {
                bt_page = 0;
                pt_page = 0;
            }

            currentTab = tab;
            LayerUtils.SelectTab(this, currentTab);
            SetInfo();
        }

        /// <summary>
        /// Central redraw. It refreshes team labels, the user's team mark, the active tab's lists
        /// and the page controls from the current isAwaySelect, currentTab and page counter values.
        /// </summary>
        private void SetInfo()
        {
            Find<UILabel>("TeamSelect/AwayBtn/Enabled").text = leagueGameData.leagueStartData.ingame.awayTeam.name;
            Find<UILabel>("TeamSelect/AwayBtn/Disabled").text = leagueGameData.leagueStartData.ingame.awayTeam.name;

            Find<UILabel>("TeamSelect/HomeBtn/Enabled").text = leagueGameData.leagueStartData.ingame.homeTeam.name;
            Find<UILabel>("TeamSelect/HomeBtn/Disabled").text = leagueGameData.leagueStartData.ingame.homeTeam.name;

            // The mark sits on exactly one button: on away when the user's team is away, otherwise
            // on home.
            if (leagueGameData.myTeam == HomeAway.AWAY)
            {
                Find("TeamSelect/AwayBtn/MyTeamMark").SetActive(true);
                Find("TeamSelect/HomeBtn/MyTeamMark").SetActive(false);
            }
            else
            {
                Find("TeamSelect/AwayBtn/MyTeamMark").SetActive(false);
                Find("TeamSelect/HomeBtn/MyTeamMark").SetActive(true);
            }

            IngameLineup lineup = null;

            // Selects which team's lineup is listed; this choice also decides which stats
            // dictionary the third-page lookups read.
            if (isAwaySelect)
            {
                lineup = ingameState.AwayLineup;
            }
            else
            {
                lineup = ingameState.HomeLineup;
            }

            int page = 0;

            // Only the active tab's panels get new data. The page value taken here drives the
            // shared page controls below, so each tab keeps its own page.
            switch (currentTab)
            {
                case Tabs.Batter:
                    SetBatterInfo(lineup);
                    page = bt_page;
                    break;
                case Tabs.Pitcher:
                    SetPitcherInfo(lineup);
                    page = pt_page;
                    break;
            }

            //1, 2, 3페이지 on/off
            Find("Page/Btn_1/On").SetActive(page == 0);
            // Page indices run 0 to 2 and map to the Btn_1 to Btn_3 indicators.
            Find("Page/Btn_2/On").SetActive(page == 1);
            Find("Page/Btn_3/On").SetActive(page == 2);

            // Prev is disabled on the first page and Next on the last, matching the bounds checks
            // in the click handlers.
            Find<UIButton>("Page/PrevBtn").isEnabled = page == 0 ? false : true;
            Find<UIButton>("Page/NextBtn").isEnabled = page == 2 ? false : true;

            // The arrow sprite is drawn in full white when it can be used and greyed out at either
            // end of the range.
            Find<UISprite>("Page/PrevBtn/Sprite").color = page != 0 ? new Color32(0xff, 0xff, 0xff, 0xff) : new Color32(0x7e, 0x7e, 0x7e, 0xff);
            Find<UISprite>("Page/NextBtn/Sprite").color = page != 2 ? new Color32(0xff, 0xff, 0xff, 0xff) : new Color32(0x7e, 0x7e, 0x7e, 0xff);

            // The label is one-based, e.g. page index 1 shows "2/3".
            Find<UILabel>("Page/Num").text = string.Format("{0}/3", page + 1);
        }

        /// <summary>
        /// All three batter pages get the same list of every batter who played, so switching pages
        /// only changes which panel is active and which columns are drawn.
        /// </summary>
        private void SetBatterInfo(IngameLineup lineup)
        {
            for (int i = 1; i < 4; i++)
            {
                // The path is a format string with the page number 1, 2 or 3 filled in.
                Find<DataHolder>("Batter/Page_{0}/Info/Scroll/Data", i).Data = lineup.AllPlayedBatters;
            }

            // Exactly one batter page is active, chosen by bt_page.
            Find("Batter/Page_1").SetActive(bt_page == 0);
            Find("Batter/Page_2").SetActive(bt_page == 1);
            Find("Batter/Page_3").SetActive(bt_page == 2);
        }

        /// <summary>
        /// Same as SetBatterInfo, but for every pitcher who appeared, with visibility chosen by
        /// pt_page.
        /// </summary>
        private void SetPitcherInfo(IngameLineup lineup)
        {
            for (int i = 1; i < 4; i++)
            {
                Find<DataHolder>("Pitcher/Page_{0}/Info/Scroll/Data", i).Data = lineup.AllPlayedPitchers;
            }

            Find("Pitcher/Page_1").SetActive(pt_page == 0);
            Find("Pitcher/Page_2").SetActive(pt_page == 1);
            Find("Pitcher/Page_3").SetActive(pt_page == 2);
        }

        /// <summary>
        /// Builds one-game league stats for the opposing team's players in a ranking game, keyed by
        /// player id, for the third-page lookups. Both dictionaries are cleared first so a second
        /// Open does not add to the first game's entries.
        /// </summary>
        private void SetOtherAgainstTeamRecord()
        {
            otherAgainstTeamPitcherRecords.Clear();
            otherAgainstBatterRecords.Clear();

            IngameLineup lineup = null;

            // The opposing lineup is the one opposite the user's side, e.g. myTeam AWAY means the
            // home lineup is read.
            if (leagueGameData.myTeam == HomeAway.AWAY)
            {
                lineup = ingameState.HomeLineup;
            }
            else
            {
                lineup = ingameState.AwayLineup;
            }

            // Each pitcher who appeared gets an entry. Dictionary.Add throws if the same playerId
            // appears twice in the list.
            foreach (IngamePlayer iPlayer in lineup.AllPlayedPitchers)
            {
                RankingPlayerStats otherPlayerStats = new RankingPlayerStats();
                PitchingStats otherPitcherStats = new PitchingStats();

                otherPlayerStats.playerId = iPlayer.playerId;
                // g is fixed at 1 because these records cover only this one game.
                otherPlayerStats.g = 1;

                // With no decision, w, l, hldp and sv keep whatever a new PitchingStats holds;
                // otherwise exactly one of them is set to 1.
                if (iPlayer.PitcherStat.Decision != null)
                {
                    switch (iPlayer.PitcherStat.Decision)
                    {
                        case PitcherDecision.W:
                            otherPitcherStats.w = 1;
                            otherPitcherStats.l = 0;
                            otherPitcherStats.hldp = 0;
                            otherPitcherStats.sv = 0;
                            break;
                        case PitcherDecision.L:
                            otherPitcherStats.w = 0;
                            otherPitcherStats.l = 1;
                            otherPitcherStats.hldp = 0;
                            otherPitcherStats.sv = 0;
                            break;
                        case PitcherDecision.HLD:
                            otherPitcherStats.w = 0;
                            otherPitcherStats.l = 0;
                            otherPitcherStats.hldp = 1;
                            otherPitcherStats.sv = 0;
                            break;
                        case PitcherDecision.SV:
                            otherPitcherStats.w = 0;
                            otherPitcherStats.l = 0;
                            otherPitcherStats.hldp = 0;
                            otherPitcherStats.sv = 1;
                            break;
                    }
                }

                // ERA is taken from this game's pitching line and shown with two decimals on
                // pitcher page 3.
                otherPitcherStats.era = iPlayer.PitcherStat.ERA;

                otherPlayerStats.ps = otherPitcherStats;

                otherAgainstTeamPitcherRecords.Add(otherPlayerStats.playerId, otherPlayerStats);
            }

            // Batters get only average, on-base and slugging values, which are the only batting
            // fields batter page 3 reads.
            foreach (IngamePlayer iPlayer in lineup.AllPlayedBatters)
            {
                RankingPlayerStats otherPlayerStats = new RankingPlayerStats();
                otherPlayerStats.playerId = iPlayer.playerId;
                otherPlayerStats.g = 1;

                BattingStats otherBatterStats = new BattingStats();
                otherBatterStats.ba = iPlayer.BatterStat.BA;
                otherBatterStats.obp = iPlayer.BatterStat.OBP;
                otherBatterStats.slg = iPlayer.BatterStat.SLG;

                otherPlayerStats.bs = otherBatterStats;

                // As with pitchers, a duplicate playerId in the batter list makes Add throw.
                otherAgainstBatterRecords.Add(otherPlayerStats.playerId, otherPlayerStats);
            }
        }

        /// <summary>
        /// Turns a pitcher decision into the localized label for the decision column. Any value
        /// other than the four listed returns null.
        /// </summary>
        private string DecisionToLocalization(PitcherDecision decision)
        {
            switch (decision)
            {
                case PitcherDecision.W:
                    return Localization.Get("common_record_pitcher_result01");
                case PitcherDecision.L:
                    return Localization.Get("common_record_pitcher_result02");
                case PitcherDecision.HLD:
                    return Localization.Get("common_record_pitcher_result03");
                case PitcherDecision.SV:
                    return Localization.Get("common_record_pitcher_result04");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Picks league batting stats for the viewed team. The viewed team is the user's team when
        /// isAwaySelect matches whether myTeam is AWAY, and the opponent otherwise. The player id
        /// must be a key in the chosen dictionary, because the indexer throws when it is absent.
        /// Null comes back only when the league type is none of the three cases.
        /// </summary>
        private LeaguePlayerStats GetBatterLeaguePlayerStats(long playerId)
        {
            LeaguePlayerStats stats = null;

            // Single and growth results carry both teams' records, while ranking games read the
            // opponent's records from this class's own dictionaries.
            switch (leagueGameData.type)
            {
                case LeagueType.Single:
                    if (isAwaySelect)
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = singleGameResult.myTeamBatterRecords[playerId];
                        }
                        else
                        {
                            stats = singleGameResult.otherAgainstBatterRecords[playerId];
                        }
                    }
                    else
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = singleGameResult.otherAgainstBatterRecords[playerId];
                        }
                        else
                        {
                            stats = singleGameResult.myTeamBatterRecords[playerId];
                        }
                    }
                    break;
                case LeagueType.Growth:
                    if (isAwaySelect)
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = growthGameResult.myTeamBatterRecords[playerId];
                        }
                        else
                        {
                            stats = growthGameResult.otherAgainstBatterRecords[playerId];
                        }
                    }
                    else
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = growthGameResult.otherAgainstBatterRecords[playerId];
                        }
                        else
                        {
                            stats = growthGameResult.myTeamBatterRecords[playerId];
                        }
                    }
                    break;
                // For ranking, only the user's team comes from rankingGameResult; the opponent
                // comes from the dictionaries built in SetOtherAgainstTeamRecord.
                case LeagueType.Ranking:
                    if (isAwaySelect)
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = rankingGameResult.myTeamBatterRecords[playerId];
                        }
                        else
                        {
                            stats = otherAgainstBatterRecords[playerId];
                        }
                    }
                    else
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = otherAgainstBatterRecords[playerId];
                        }
                        else
                        {
                            stats = rankingGameResult.myTeamBatterRecords[playerId];
                        }
                    }
                    break;
            }

            return stats;
        }

        /// <summary>
        /// Mirrors GetBatterLeaguePlayerStats for pitchers, with the same team choice, the same
        /// throwing lookup and the same null case.
        /// </summary>
        private LeaguePlayerStats GetPitcherLeaguePlayerStats(long playerId)
        {
            LeaguePlayerStats stats = null;

            switch (leagueGameData.type)
            {
                case LeagueType.Single:
                    if (isAwaySelect)
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = singleGameResult.myTeamPitcherRecords[playerId];
                        }
                        else
                        {
                            stats = singleGameResult.otherAgainstTeamPitcherRecords[playerId];
                        }
                    }
                    else
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = singleGameResult.otherAgainstTeamPitcherRecords[playerId];
                        }
                        else
                        {
                            stats = singleGameResult.myTeamPitcherRecords[playerId];
                        }
                    }
                    break;
                case LeagueType.Growth:
                    if (isAwaySelect)
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = growthGameResult.myTeamPitcherRecords[playerId];
                        }
                        else
                        {
                            stats = growthGameResult.otherAgainstTeamPitcherRecords[playerId];
                        }
                    }
                    else
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = growthGameResult.otherAgainstTeamPitcherRecords[playerId];
                        }
                        else
                        {
                            stats = growthGameResult.myTeamPitcherRecords[playerId];
                        }
                    }
                    break;
                case LeagueType.Ranking:
                    if (isAwaySelect)
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = rankingGameResult.myTeamPitcherRecords[playerId];
                        }
                        else
                        {
                            stats = otherAgainstTeamPitcherRecords[playerId];
                        }
                    }
                    else
                    {
                        if (leagueGameData.myTeam == HomeAway.AWAY)
                        {
                            stats = otherAgainstTeamPitcherRecords[playerId];
                        }
                        else
                        {
                            stats = rankingGameResult.myTeamPitcherRecords[playerId];
                        }
                    }
                    break;
            }

            return stats;
        }

        /// <summary>
        /// Draws one row of batter page 1 with at bats, hits, home runs, runs batted in and stolen
        /// bases. The order, DH and badge markers are all hidden first because rows are reused and
        /// may still show a previous player's marker.
        /// </summary>
        private void OnDrawBatterPage1(GameObject go, object value)
        {
            IngamePlayer player = value as IngamePlayer;

            UIUtils.Find(go, "order").SetActive(false);
            UIUtils.Find(go, "orderDH").SetActive(false);
            UIUtils.Find(go, "GrowthBade").SetActive(false);

            // The growth badge takes the place of the batting-order marker, so a growth player
            // never shows an order number.
            if (grwothPlayer != null && grwothPlayer.id == player.playerId)
            {
                UIUtils.Find(go, "GrowthBade").SetActive(true);
            }
            else
            {
                // Starters show their batting order number; every other batter shows the orderDH
                // marker instead.
                if (LineupOrderUtils.IsStarter(player.lineupOrder))
                {
                    UIUtils.Find(go, "order").SetActive(true);
                    UIUtils.Find<UILabel>(go, "order").text = player.BattingOrder.ToString();
                }
                else
                {
                    UIUtils.Find(go, "orderDH").SetActive(true);
                }
            }

            UIUtils.Find<UILabel>(go, "position").text = I18nUtils.ToLocalizedString(player.Position, true);
            UIUtils.Find<UILabel>(go, "name").text = player.DisplayName;

            UIUtils.Find<UILabel>(go, "ab").text = player.BatterStat.AB.ToString();
            UIUtils.Find<UILabel>(go, "h").text = player.BatterStat.H.ToString();
            UIUtils.Find<UILabel>(go, "hr").text = player.BatterStat.HR.ToString();
            UIUtils.Find<UILabel>(go, "rbi").text = player.BatterStat.RBI.ToString();
            UIUtils.Find<UILabel>(go, "sb").text = player.BatterStat.SB.ToString();
        }

        /// <summary>
        /// Draws one row of batter page 2, with the same left-hand columns as page 1 and the CS, B,
        /// SO, E and DP counts.
        /// </summary>
        private void OnDrawBatterPage2(GameObject go, object value)
        {
            IngamePlayer player = value as IngamePlayer;

            UIUtils.Find(go, "order").SetActive(false);
            UIUtils.Find(go, "orderDH").SetActive(false);
            UIUtils.Find(go, "GrowthBade").SetActive(false);

            if (grwothPlayer != null && grwothPlayer.id == player.playerId)
            {
                UIUtils.Find(go, "GrowthBade").SetActive(true);
            }
            else
            {
                if (LineupOrderUtils.IsStarter(player.lineupOrder))
                {
                    UIUtils.Find(go, "order").SetActive(true);
                    UIUtils.Find<UILabel>(go, "order").text = player.BattingOrder.ToString();
                }
                else
                {
                    UIUtils.Find(go, "orderDH").SetActive(true);
                }
            }

            UIUtils.Find<UILabel>(go, "position").text = I18nUtils.ToLocalizedString(player.Position, true);
            UIUtils.Find<UILabel>(go, "name").text = player.DisplayName;

            UIUtils.Find<UILabel>(go, "cs").text = player.BatterStat.CS.ToString();
            UIUtils.Find<UILabel>(go, "b").text = player.BatterStat.B.ToString();
            UIUtils.Find<UILabel>(go, "so").text = player.BatterStat.SO.ToString();
            UIUtils.Find<UILabel>(go, "e").text = player.BatterStat.E.ToString();
            UIUtils.Find<UILabel>(go, "dp").text = player.BatterStat.DP.ToString();
        }

        /// <summary>
        /// Draws one row of batter page 3, with the same left-hand columns plus league games,
        /// average, on-base and slugging from the per-league lookup.
        /// </summary>
        private void OnDrawBatterPage3(GameObject go, object value)
        {
            IngamePlayer player = value as IngamePlayer;

            UIUtils.Find(go, "order").SetActive(false);
            UIUtils.Find(go, "orderDH").SetActive(false);
            UIUtils.Find(go, "GrowthBade").SetActive(false);

            if (grwothPlayer != null && grwothPlayer.id == player.playerId)
            {
                UIUtils.Find(go, "GrowthBade").SetActive(true);
            }
            else
            {
                if (LineupOrderUtils.IsStarter(player.lineupOrder))
                {
                    UIUtils.Find(go, "order").SetActive(true);
                    UIUtils.Find<UILabel>(go, "order").text = player.BattingOrder.ToString();
                }
                else
                {
                    UIUtils.Find(go, "orderDH").SetActive(true);
                }
            }

            UIUtils.Find<UILabel>(go, "position").text = I18nUtils.ToLocalizedString(player.Position, true);
            UIUtils.Find<UILabel>(go, "name").text = player.DisplayName;

            // The lookup depends on the league type and the selected team, so the same player row
            // can show different stats after a team switch.
            LeaguePlayerStats stats = GetBatterLeaguePlayerStats(player.playerId);

            if (stats != null)
            {
                UIUtils.Find<UILabel>(go, "g").text = stats.g.ToString();

                // Values of 1 or more use F3, e.g. 1 becomes "1.000". Smaller values use a custom
                // format with no leading zero, e.g. 0.345 becomes ".345". The obp and slg branches
                // below also test ba, not their own value.
                if (stats.bs.ba >= 1)
                {
                    UIUtils.Find<UILabel>(go, "ba").text = stats.bs.ba.ToString("F3");
                }
                else
                {
                    // The integer part of the format is empty, which is what drops the leading
                    // zero.
                    UIUtils.Find<UILabel>(go, "ba").text = string.Format("{0:.##0}", stats.bs.ba);
                }

                if (stats.bs.ba >= 1)
                {
                    UIUtils.Find<UILabel>(go, "obp").text = stats.bs.obp.ToString("F3");
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "obp").text = string.Format("{0:.##0}", stats.bs.obp);
                }

                if (stats.bs.ba >= 1)
                {
                    UIUtils.Find<UILabel>(go, "slg").text = stats.bs.slg.ToString("F3");
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "slg").text = string.Format("{0:.##0}", stats.bs.slg);
                }
            }
            else
            {
                UIUtils.Find<UILabel>(go, "g").text = string.Empty;
                UIUtils.Find<UILabel>(go, "ba").text = string.Empty;
                UIUtils.Find<UILabel>(go, "obp").text = string.Empty;
                UIUtils.Find<UILabel>(go, "slg").text = string.Empty;
            }
        }

        /// <summary>
        /// Draws one row of pitcher page 1 with innings, pitch count, runs, earned runs and
        /// strikeouts. The decision column and badge are hidden first for the same reuse reason as
        /// the batter rows.
        /// </summary>
        private void OnDrawPitcherPage1(GameObject go, object value)
        {
            IngamePlayer player = value as IngamePlayer;

            UIUtils.Find(go, "decision").SetActive(false);
            UIUtils.Find(go, "GrowthBade").SetActive(false);

            if (grwothPlayer != null && grwothPlayer.id == player.playerId)
            {
                UIUtils.Find(go, "GrowthBade").SetActive(true);
            }
            else
            {
                UIUtils.Find(go, "decision").SetActive(true);
                // Decision is nullable; a pitcher without one shows "-" rather than a localized
                // label.
                if (player.PitcherStat.Decision != null)
                {
                    UIUtils.Find<UILabel>(go, "decision").text = DecisionToLocalization(player.PitcherStat.Decision.Value);
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "decision").text = "-";
                }
            }

            // Pitcher rows use lineupPosition, while batter rows use Position.
            UIUtils.Find<UILabel>(go, "position").text = I18nUtils.ToLocalizedString(player.lineupPosition, true);
            UIUtils.Find<UILabel>(go, "name").text = player.DisplayName;

            UIUtils.Find<UILabel>(go, "ip").text = player.PitcherStat.IP.ToString();
            UIUtils.Find<UILabel>(go, "pit").text = player.PitcherStat.PIT.ToString();
            UIUtils.Find<UILabel>(go, "ra").text = player.PitcherStat.RA.ToString();
            UIUtils.Find<UILabel>(go, "er").text = player.PitcherStat.ER.ToString();
            UIUtils.Find<UILabel>(go, "so").text = player.PitcherStat.SO.ToString();
        }

        /// <summary>
        /// Draws one row of pitcher page 2 with the walks, hits and home runs allowed.
        /// </summary>
        private void OnDrawPitcherPage2(GameObject go, object value)
        {
            IngamePlayer player = value as IngamePlayer;

            UIUtils.Find(go, "decision").SetActive(false);
            UIUtils.Find(go, "GrowthBade").SetActive(false);

            if (grwothPlayer != null && grwothPlayer.id == player.playerId)
            {
                UIUtils.Find(go, "GrowthBade").SetActive(true);
            }
            else
            {
                UIUtils.Find(go, "decision").SetActive(true);
                if (player.PitcherStat.Decision != null)
                {
                    UIUtils.Find<UILabel>(go, "decision").text = DecisionToLocalization(player.PitcherStat.Decision.Value);
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "decision").text = "-";
                }
            }

            UIUtils.Find<UILabel>(go, "position").text = I18nUtils.ToLocalizedString(player.lineupPosition, true);
            UIUtils.Find<UILabel>(go, "name").text = player.DisplayName;

            UIUtils.Find<UILabel>(go, "b").text = player.PitcherStat.B.ToString();
            UIUtils.Find<UILabel>(go, "h").text = player.PitcherStat.H.ToString();
            UIUtils.Find<UILabel>(go, "hr").text = player.PitcherStat.HR.ToString();
        }

        /// <summary>
        /// Draws one row of pitcher page 3 with league games, wins, losses, holds, saves and ERA
        /// from the per-league lookup.
        /// </summary>
        private void OnDrawPitcherPage3(GameObject go, object value)
        {
            IngamePlayer player = value as IngamePlayer;

            UIUtils.Find(go, "decision").SetActive(false);
            UIUtils.Find(go, "GrowthBade").SetActive(false);

            if (grwothPlayer != null && grwothPlayer.id == player.playerId)
            {
                UIUtils.Find(go, "GrowthBade").SetActive(true);
            }
            else
            {
                UIUtils.Find(go, "decision").SetActive(true);
                if (player.PitcherStat.Decision != null)
                {
                    UIUtils.Find<UILabel>(go, "decision").text = DecisionToLocalization(player.PitcherStat.Decision.Value);
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "decision").text = "-";
                }
            }

            UIUtils.Find<UILabel>(go, "position").text = I18nUtils.ToLocalizedString(player.lineupPosition, true);
            UIUtils.Find<UILabel>(go, "name").text = player.DisplayName;

            // Depends on the league type and selected team in the same way as the batter lookup.
            LeaguePlayerStats stats = GetPitcherLeaguePlayerStats(player.playerId);

            if (stats != null)
            {
                UIUtils.Find<UILabel>(go, "g").text = stats.g.ToString();
                UIUtils.Find<UILabel>(go, "w").text = stats.ps.w.ToString();
                UIUtils.Find<UILabel>(go, "l").text = stats.ps.l.ToString();
                UIUtils.Find<UILabel>(go, "hp").text = stats.ps.hldp.ToString();
                UIUtils.Find<UILabel>(go, "sv").text = stats.ps.sv.ToString();
                // ERA is shown with two decimals, e.g. 3.456 becomes "3.46".
                UIUtils.Find<UILabel>(go, "era").text = stats.ps.era.ToString("F2");
            }
            else
            {
                UIUtils.Find<UILabel>(go, "g").text = string.Empty;
                UIUtils.Find<UILabel>(go, "w").text = string.Empty;
                UIUtils.Find<UILabel>(go, "l").text = string.Empty;
                UIUtils.Find<UILabel>(go, "hp").text = string.Empty;
                UIUtils.Find<UILabel>(go, "sv").text = string.Empty;
                UIUtils.Find<UILabel>(go, "era").text = string.Empty;
            }
        }

        /// <summary>
        /// Acts only when the home team is currently shown, so clicking the away button again does
        /// not redraw or reset the page.
        /// </summary>
        private void OnClickAwayTeamBtn()
        {
            if (isAwaySelect == false)
            {
                isAwaySelect = true;

                // The selected team's button shows its Disabled child and the other button shows
                // its Enabled child, so the selected button cannot be mistaken for one to press.
                Find("TeamSelect/AwayBtn/Enabled").SetActive(false);
                Find("TeamSelect/AwayBtn/Disabled").SetActive(true);

                Find("TeamSelect/HomeBtn/Enabled").SetActive(true);
                Find("TeamSelect/HomeBtn/Disabled").SetActive(false);

                // Both page counters are reset because the other team's lists may differ in length
                // and content.
                bt_page = 0;
                pt_page = 0;

                SetInfo();
            }
        }

        /// <summary>
        /// Mirror of OnClickAwayTeamBtn: acts only when the away team is shown, then swaps the
        /// button states, resets both pages and redraws.
        /// </summary>
        private void OnClickHomeTeamBtn()
        {
            if (isAwaySelect)
            {
                isAwaySelect = false;

                Find("TeamSelect/AwayBtn/Enabled").SetActive(true);
                Find("TeamSelect/AwayBtn/Disabled").SetActive(false);

                Find("TeamSelect/HomeBtn/Enabled").SetActive(false);
                Find("TeamSelect/HomeBtn/Disabled").SetActive(true);

                bt_page = 0;
                pt_page = 0;

                SetInfo();
            }
        }

        /// <summary>
        /// Moves the active tab's page back by one, staying at 0 at the low end. SetInfo runs even
        /// when nothing changed.
        /// </summary>
        private void OnClickPrevPageBtn()
        {
            switch (currentTab)
            {
                case Tabs.Batter:
                    if (bt_page > 0)
                    {
                        bt_page--;
                    }
                    break;
                case Tabs.Pitcher:
                    if (pt_page > 0)
                    {
                        pt_page--;
                    }
                    break;
            }

            SetInfo();
        }

        /// <summary>
        /// Moves the active tab's page forward by one, capped at 2 to match the three page panels,
        /// then redraws.
        /// </summary>
        private void OnClickNextPageBtn()
        {
            switch (currentTab)
            {
                case Tabs.Batter:
                    if (bt_page < 2)
                    {
                        bt_page++;
                    }
                    break;
                case Tabs.Pitcher:
                    if (pt_page < 2)
                    {
                        pt_page++;
                    }
                    break;
            }

            SetInfo();
        }
    }
}
