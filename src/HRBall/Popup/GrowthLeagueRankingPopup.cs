/*
 * Shows a league standings popup with four tabs: team standings, batter and pitcher leaderboards,
 * and top-player cards. The static Open fetches standings for one stat and passes the response to
 * the instance Open. That method caches the default batter (BA) and pitcher (ERA) lists, finds the
 * best value of each team column, and computes games behind, team ranks and a magic number before
 * the layer is shown. OnFirstShow wires buttons and scroll-panel callbacks, and OnShow binds every
 * tab; a later column click rebinds a list, fetching and ranking that stat's list from the server
 * the first time it is asked for. Each Draw method picks its columns from whichever page object is
 * active, so paging through SetPage has to happen before data is rebound.
 */
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using Debug = UnityEngine.Debug;

using Valvador.UI;
using Valvador.Http;
using Valvador.Data;
using Valvador.NGUI;

using HRBall.DataModel;
using HRBall.Components;

namespace HRBall.Popup
{
    /// <summary>
    /// Holds one standings response at a time; the instance Open replaces the cache, ranks and
    /// selected sort stats, so nothing from an earlier opening is reused.
    /// </summary>
    public class GrowthLeagueRankingPopup : NGUIPopup
    {
        /// <summary>
        /// Standings taken from the response given to Open. The team table, the BA and ERA lists
        /// and the top-player cards all read from it, and later per-stat fetches do not replace it.
        /// </summary>
        StandingData standingData;
        /// <summary>
        /// Best value of each team column, filled by ListMaxValue: highest r, hr, sb and ba, lowest
        /// ra and era, plus w and l copied from the first team, which SetTeamRanking measures games
        /// behind from.
        /// </summary>
        SingleLeagueTeamStats maxTeamInfoValue;
        /// <summary>
        /// Ranked player lists keyed by the stat they are ordered by. A missing key makes
        /// SortStandingData fetch that list from the server; a present key is rebound as is.
        /// </summary>
        Dictionary<PlayerStatType, List<SingleLeaguePlayerStats>> sortStandData;
        /// <summary>
        /// Stat whose list is bound to the batter table. The batter Back and Next buttons pass it
        /// on, so paging keeps the order the user picked; clickPitcherStatType does the same for
        /// the pitcher table.
        /// </summary>
        PlayerStatType clickBatterStatType;
        PlayerStatType clickPitcherStatType;
        /// <summary>
        /// Written by SetTeamRanking and read by DrawTeamRecord when it fills the first-place row
        /// late in the season.
        /// </summary>
        double magicNumber;
        GrowthPlayer growthPlayer;
        LeagueRankingStandingData growthLeagueStandingData;

        /// <summary>
        /// Number of DataN labels in a team row; DrawTeamRecord resets that many labels to white on
        /// the first page.
        /// </summary>
        int teamDataCount = 6;

        /// <summary>
        /// Member names are the same as the TabButtons children and the root objects the Find paths
        /// start from (Team, Batter, Pitcher, Top).
        /// </summary>
        public enum Tabs
        {
            Team,
            Batter,
            Pitcher,
            Top
        }

        /// <summary>
        /// Sends the standings request for playerStatType and, once the response arrives, opens the
        /// popup with it and the given growth player.
        /// </summary>
        public static void Open(PlayerStatType playerStatType, GrowthPlayer growthPlayer)
        {
            UIManager.Instance.WaitForResponse<LeagueRankingStandingData>(
                HttpApi.GetGrowthLeagueStanding(playerStatType),
                (res) =>
                {
                    UIManager.Instance.Popup<GrowthLeagueRankingPopup>().
                    Open(
                        res,
                        growthPlayer
                    );
                }
            );
        }

        /**
         * @brief 리그 랭킹 화면을 엽니다.
         * @param growthLeagueStandingData 리그 순위 응답 데이터.
         * @param growthPlayer 육성 선수.
         */
        public PopupState Open(LeagueRankingStandingData growthLeagueStandingData, GrowthPlayer growthPlayer)
        {
            standingData = new StandingData();
            maxTeamInfoValue = new SingleLeagueTeamStats();
            sortStandData = new Dictionary<PlayerStatType, List<SingleLeaguePlayerStats>>();
            // Each opening starts sorted by BA and ERA, the two keys seeded into the cache below.
            clickBatterStatType = PlayerStatType.BA;
            clickPitcherStatType = PlayerStatType.ERA;

            this.growthPlayer = growthPlayer;
            this.growthLeagueStandingData = growthLeagueStandingData;
            this.standingData = growthLeagueStandingData.standingData;

            // Seeding these two keys means BA and ERA clicks never trigger a fetch; these lists
            // come straight from the standings and get their ranks in OnShow.
            sortStandData[PlayerStatType.BA] = standingData.batterStats;
            sortStandData[PlayerStatType.ERA] = standingData.pitcherStats;

            // Must run before SetTeamRanking, whose games-behind math reads the w and l this
            // stores.
            ListMaxValue(standingData);

            // Runs before ShowLayer so gb, rank, team names and magicNumber exist before any team
            // row is drawn.
            SetTeamRanking();
            ShowLayer();
            return state;
        }

        protected override void OnFirstShow()
        {
            // No tab callback is passed; the listeners below on each tab button only play a sound.
            LayerUtils.SetupTabs<Tabs>(this, null);

            EventDelegate.Add(Find<UIButton>("TabButtons/Team").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("TabButtons/Batter").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("TabButtons/Pitcher").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("TabButtons/Top").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            #region Page button
            // Back and Next each get two listeners, one that pages and one that plays the sound;
            // both are added to the same onClick list and both run on a click.
            EventDelegate.Add(Find<UIButton>("Team/Frame/Back").onClick, () =>
            {
                OnClickTeamTab("Back");
            });

            EventDelegate.Add(Find<UIButton>("Team/Frame/Back").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("Team/Frame/Next").onClick, () =>
            {
                OnClickTeamTab("Next");
            });

            EventDelegate.Add(Find<UIButton>("Team/Frame/Next").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            // The current sort stat is passed so that the list rebound after the page change keeps
            // its order.
            EventDelegate.Add(Find<UIButton>("Batter/Frame/Back").onClick, () =>
            {
                OnClickBatterTab(clickBatterStatType, "Back");
            });

            EventDelegate.Add(Find<UIButton>("Batter/Frame/Back").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("Batter/Frame/Next").onClick, () =>
            {
                OnClickBatterTab(clickBatterStatType, "Next");
            });

            EventDelegate.Add(Find<UIButton>("Batter/Frame/Next").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("Pitcher/Frame/Back").onClick, () =>
            {
                OnClickPitcherTab(clickPitcherStatType, "Back");
            });

            EventDelegate.Add(Find<UIButton>("Pitcher/Frame/Back").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("Pitcher/Frame/Next").onClick, () =>
            {
                OnClickPitcherTab(clickPitcherStatType, "Next");
            });

            EventDelegate.Add(Find<UIButton>("Pitcher/Frame/Next").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            // The Top layer's Back redraws the batter cards on Page1 and Next the pitcher cards on
            // Page2; with two pages, Back always lands on Page1 and Next on Page2.
            EventDelegate.Add(Find<UIButton>("Top/Frame/Back").onClick, () =>
            {
                OnClickTopBatterTab("Back");
            });

            EventDelegate.Add(Find<UIButton>("Top/Frame/Back").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("Top/Frame/Next").onClick, () =>
            {
                OnClickTopPitcherTab("Next");
            });

            EventDelegate.Add(Find<UIButton>("Top/Frame/Next").onClick, () =>
            {
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });
            #endregion

            #region Column button in Batter
            // Every column under a batter page becomes a sort button except the row marker On and
            // the columns B_G, PA and AB, which OnClickBatterTab also leaves without an underline.
            foreach (Transform child in Find<Transform>("Batter"))
            {
                if (child.name.Contains("Page"))
                {
                    foreach (Transform columnChild in child)
                    {
                        if (columnChild.name != "On" && columnChild.name != "B_G" && columnChild.name != "PA" && columnChild.name != "AB")
                        {
                            InitBatterOnClick(child.name, columnChild.name);
                        }
                    }
                }
            }
            #endregion

            #region Column button in Pitcher
            // For pitcher pages the unsortable columns are P_G and L, besides the On marker.
            foreach (Transform child in Find<Transform>("Pitcher"))
            {
                if (child.name.Contains("Page"))
                {
                    foreach (Transform columnChild in child)
                    {
                        if (columnChild.name != "On" && columnChild.name != "P_G" && columnChild.name != "L")
                        {
                            InitPitcherOnClick(child.name, columnChild.name);
                        }
                    }
                }
            }
            #endregion

            // OnCreateItem wires a row's click and RenderItem fills a row; both are set here,
            // before OnShow binds any Data.
            Find<DataScrollPanel>("Team/Record/Scroll/Data").OnCreateItem = OnCreateTeamInfo;
            Find<DataScrollPanel>("Team/Record/Scroll/Data").RenderItem = DrawTeamRecord;

            Find<DataScrollPanel>("Batter/Record/Scroll/Data").OnCreateItem = OnCreateBatterInfo;
            Find<DataScrollPanel>("Batter/Record/Scroll/Data").RenderItem = DrawBatterRecord;

            Find<DataScrollPanel>("Pitcher/Record/Scroll/Data").OnCreateItem = OnCreatePitcherInfo;
            Find<DataScrollPanel>("Pitcher/Record/Scroll/Data").RenderItem = DrawPitcherRecord;

            // InitCard reads standingData.topPlayers, so it relies on Open having stored the
            // response first.
            InitCard();
        }

        protected override void OnShow()
        {
            // Every tab is bound on each show, not just the selected one, so switching tabs later
            // needs no further drawing.
            LayerUtils.SelectTab<Tabs>(this, Tabs.Team);
            OnClickTeamTab();
            // Ranks are set before OnClickBatterTab binds the list, since DrawBatterRecord shows
            // the rank column; the same holds for the pitcher pair below.
            SetPlayerBatterRanking(PlayerStatType.BA);
            OnClickBatterTab(PlayerStatType.BA);
            SetPlayerPitcherRanking(PlayerStatType.ERA);
            OnClickPitcherTab(PlayerStatType.ERA);
            // Only the batter cards on Top/Page1 are drawn here; the pitcher cards on Page2 are
            // drawn when Next is pressed.
            OnClickTopBatterTab();
        }

        /// <summary>
        /// The lambda captures this row's DataHolder, so the click acts on whatever data the row
        /// holds when clicked, not when it was created.
        /// </summary>
        private void OnCreateTeamInfo(GameObject go)
        {
            DataHolder dataHolder = go.GetComponent<DataHolder>();

            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Team").onClick, () =>
            {
                OnClickTeamInfo(dataHolder);
            });
        }

        /// <summary>
        /// Batter rows react to a click on the team name, not on the whole row; pitcher rows below
        /// do the same.
        /// </summary>
        private void OnCreateBatterInfo(GameObject go)
        {
            DataHolder dataHolder = go.GetComponent<DataHolder>();

            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Team/TeamName").onClick, () =>
            {
                OnClickTeamInfo(dataHolder);
            });
        }

        private void OnCreatePitcherInfo(GameObject go)
        {
            DataHolder dataHolder = go.GetComponent<DataHolder>();

            EventDelegate.Add(UIUtils.Find<UIButton>(go, "Team/TeamName").onClick, () =>
            {
                OnClickTeamInfo(dataHolder);
            });
        }

        void InitCard()
        {
            // Walks Top's pages (every child but Frame) and each stat slot on them (every
            // grandchild but the Top header).
            foreach (Transform child in transform.FindChild("Top"))
            {
                if (child.name != "Frame")
                {
                    foreach (Transform tabBatNameChild in child)
                    {
                        if (tabBatNameChild.name != "Top")
                        {
                            // Every card first gets the BA top player; DrawTopRecord later
                            // replaces Data for each card whose stat it draws with a value.
                            Find<DataHolder>("Top/{0}/{1}/Card", child.name, tabBatNameChild.name).Data = standingData.topPlayers[PlayerStatType.BA];
                            // The card's own long-press action is set to None and the holder's
                            // event list is cleared before OnLongPressCard is added, so repeated
                            // setup does not stack handlers.
                            Find<PlayerCardSlot>("Top/{0}/{1}/Card", child.name, tabBatNameChild.name).Card.LongPressAction = PlayerRenderer.LongPressActions.None;
                            Find<DataHolder>("Top/{0}/{1}/Card", child.name, tabBatNameChild.name).OnEvent.Clear();
                            Find<DataHolder>("Top/{0}/{1}/Card", child.name, tabBatNameChild.name).OnEvent.Add(new DataEvents()
                            {
                                OnLongPress = OnLongPressCard
                            });
                        }
                    }
                }
            }
        }

        void InitBatterOnClick(string name, string child)
        {
            // The column name is parsed to a PlayerStatType only when clicked, so each sortable
            // column object must be named after an enum member or Enum.Parse throws.
            EventDelegate.Add(Find<UIButton>("Batter/{0}/{1}", name, child).onClick, () =>
            {
                OnClickBatterRecord((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), child));
            });
        }

        void InitPitcherOnClick(string name, string child)
        {
            EventDelegate.Add(Find<UIButton>("Pitcher/{0}/{1}", name, child).onClick, () =>
            {
                OnClickPitcherRecord((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), child));
            });
        }

        private void OnLongPressCard(DataEventSource source)
        {
            // The card's Data is a SingleLeagueStatTopPlayer set by InitCard or DrawTopRecord.
            DataHolder dataHolder = source as DataHolder;
            SingleLeagueStatTopPlayer singleLeagueStatTopPlayer = dataHolder.Data as SingleLeagueStatTopPlayer;

            // A card whose teamId equals the user's id loads the user's own player details; any
            // other card loads an AI team's player.
            if (singleLeagueStatTopPlayer.teamId == CommonData.team.userId)
            {
                StartCoroutine(GetPlayerDetailInfo(singleLeagueStatTopPlayer.teamId, singleLeagueStatTopPlayer.playerId));
            }
            else
            {
                StartCoroutine(GetAiPlayer(singleLeagueStatTopPlayer.teamId, singleLeagueStatTopPlayer.playerId));
            }
        }

        /**
        * @brief Team의 최대값을 찾습니다.
        **/
        void ListMaxValue(StandingData data)
        {
            // Needs at least one team, since teamStats[0] is read before any sort. Each Sort
            // reorders the list returned by CopyTeamStats and the first element is then the best
            // value. For r values 500, 620 and 580 the descending sort puts 620 first, so
            // maxTeamInfoValue.r is 620.
            List<SingleLeagueTeamStats> teamStats = new List<SingleLeagueTeamStats>();
            teamStats = data.CopyTeamStats();

            // w and l are taken from the first team in the given order, before any sort, so they
            // belong to the team listed first.
            maxTeamInfoValue.w = teamStats[0].w;
            maxTeamInfoValue.l = teamStats[0].l;
            teamStats.Sort((x, y) =>
            {
                return y.r.CompareTo(x.r);
            }); maxTeamInfoValue.r = teamStats[0].r;
            teamStats.Sort((x, y) =>
            {
                // ra and era sort ascending, so the lowest value counts as best.
                return x.ra.CompareTo(y.ra);
            }); maxTeamInfoValue.ra = teamStats[0].ra;
            teamStats.Sort((x, y) =>
            {
                return y.hr.CompareTo(x.hr);
            }); maxTeamInfoValue.hr = teamStats[0].hr;
            teamStats.Sort((x, y) =>
            {
                return y.sb.CompareTo(x.sb);
            }); maxTeamInfoValue.sb = teamStats[0].sb;
            teamStats.Sort((x, y) =>
            {
                return y.ba.CompareTo(x.ba);
            }); maxTeamInfoValue.ba = teamStats[0].ba;
            teamStats.Sort((x, y) =>
            {
                return x.era.CompareTo(y.era);
            }); maxTeamInfoValue.era = teamStats[0].era;
        }

        /**
         * @brief 팀 정보를 그려줍니다.
         * @param go GameObject.
         * @param value Team 데이터.
         */
        void DrawTeamRecord(GameObject go, object value)
        {
            // Rows hold SingleLeagueTeamStats whose rank, teamName and gb were filled in by
            // SetTeamRanking.
            SingleLeagueTeamStats teamInfo = value as SingleLeagueTeamStats;

            UIUtils.Find<UILabel>(go, "Ranking/Label").text = teamInfo.rank.ToString();
            UIUtils.Find<UILabel>(go, "Team/Label").text = teamInfo.teamName;

            // The On marker highlights the row of the user's own AI team.
            bool myTeam = (teamInfo.teamId == growthPlayer.userAiTeamId) ? true : false;
            UIUtils.Find(go, "On").SetActive(myTeam);

            foreach (Transform child in go.transform)
            {
                if (child.name != "On")
                {
                    // Row shading follows the parity of the last character of the row object's
                    // name; a digit's character code has the digit's parity, so a name ending in 3
                    // gets table_blue_3 and one ending in 4 gets table_blue_2.
                    child.GetComponent<UISprite>().spriteName = (go.name[go.name.Length - 1] % 2) != 0 ? "table_blue_3" : "table_blue_2";
                }
            }

            // The active page decides which six columns this row shows; any page other than Page1
            // gets the scoring columns.
            if (Find("Team/Page1").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = teamInfo.g.ToString();
                UIUtils.Find<UILabel>(go, "Data2/Label").text = teamInfo.w.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = teamInfo.l.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = teamInfo.d.ToString();
                // The format has no digit before the point and three after it, so a win rate of
                // 0.25 shows as .250.
                UIUtils.Find<UILabel>(go, "Data5/Label").text = string.Format("{0:.##0}", teamInfo.wr);

                if (teamInfo.rank == 1)
                {
                    UIUtils.Find<UILabel>(go, "Data6/Label").text = string.Format("{0:F1}", System.Math.Round(teamInfo.gb, 1));

                    // The magic number replaces games behind only in the last fifth of the season:
                    // with 100 games in total, 20 or fewer remaining qualifies because 20 <= 20.0.
                    if (growthLeagueStandingData.remainGameCount <= growthLeagueStandingData.totalGameCount / 5d)
                    {
                        UIUtils.Find<UILabel>(go, "Data6/Label").text = string.Format("M {0:F1}", magicNumber);
                        // A magic number at or below zero shows the localized winner text instead
                        // of a number.
                        if (magicNumber <= 0)
                        {
                            UIUtils.Find<UILabel>(go, "Data6/Label").text = string.Format(Localization.Get("common_winner"));
                        }
                    }
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "Data6/Label").text = string.Format("{0:F1}", System.Math.Round(teamInfo.gb, 1));
                }

                // The same row labels are reused on both pages, so any red set by the scoring page
                // is reset to white here.
                for (int i = 0; i < teamDataCount; i++)
                {
                    UIUtils.Find<UILabel>(go, "Data{0}/Label", i + 1).color = new Color32(255, 255, 255, 255);
                }
            }
            else
            {
                // Each value at or beyond the best in maxTeamInfoValue turns red: >= for columns
                // where higher is better, <= for ra and era, so ties with the best are all
                // highlighted.
                UIUtils.Find<UILabel>(go, "Data1/Label").text = teamInfo.r.ToString();
                UIUtils.Find<UILabel>(go, "Data2/Label").text = teamInfo.ra.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = teamInfo.hr.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = teamInfo.sb.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = string.Format("{0:.##0}", teamInfo.ba);
                UIUtils.Find<UILabel>(go, "Data6/Label").text = string.Format("{0:F2}", teamInfo.era);

                if (teamInfo.r >= maxTeamInfoValue.r)
                {
                    UIUtils.Find<UILabel>(go, "Data1/Label").color = new Color32(255, 64, 64, 255);
                }
                if (teamInfo.ra <= maxTeamInfoValue.ra)
                {
                    UIUtils.Find<UILabel>(go, "Data2/Label").color = new Color32(255, 64, 64, 255);
                }
                if (teamInfo.hr >= maxTeamInfoValue.hr)
                {
                    UIUtils.Find<UILabel>(go, "Data3/Label").color = new Color32(255, 64, 64, 255);
                }
                if (teamInfo.sb >= maxTeamInfoValue.sb)
                {
                    UIUtils.Find<UILabel>(go, "Data4/Label").color = new Color32(255, 64, 64, 255);
                }
                if (teamInfo.ba >= maxTeamInfoValue.ba)
                {
                    UIUtils.Find<UILabel>(go, "Data5/Label").color = new Color32(255, 64, 64, 255);
                }
                if (teamInfo.era <= maxTeamInfoValue.era)
                {
                    UIUtils.Find<UILabel>(go, "Data6/Label").color = new Color32(255, 64, 64, 255);
                }
            }
        }

        /**
         * @brief 타자 정보를 그려줍니다.
         * @param go GameObject.
         * @param value Batter 데이터.
         */
        void DrawBatterRecord(GameObject go, object value)
        {
            // The team-name lookup expects each player's teamId to appear in
            // standingData.teamStats.
            SingleLeaguePlayerStats batterStats = value as SingleLeaguePlayerStats;

            UIUtils.Find<UILabel>(go, "Ranking/Label").text = batterStats.rank.ToString();
            UIUtils.Find<UILabel>(go, "Team/TeamName").text = standingData.teamStats.Find((p) => p.teamId == batterStats.teamId).teamName;
            PlayerOrigin playerOrigin = CommonData.FindPlayerOrigin(batterStats.playerOriginId);

            bool myTeam = (batterStats.teamId == growthPlayer.userAiTeamId) ? true : false;
            UIUtils.Find(go, "On").SetActive(myTeam);
            // On/My sits under On, so it can appear only on rows of the user's team; it marks
            // players that CommonData.FindPlayer finds.
            UIUtils.Find(go, "On/My").SetActive((CommonData.FindPlayer(batterStats.playerId) != null));
            UIUtils.Find<UILabel>(go, "Team/PlayerName").text = playerOrigin.name;

            foreach (Transform child in go.transform)
            {
                if (child.name != "On")
                {
                    child.GetComponent<UISprite>().spriteName = (go.name[go.name.Length - 1] % 2) != 0 ? "table_blue_3" : "table_blue_2";
                }
            }

            // The four page blocks write the same five labels, so only the block for the active
            // page has any effect.
            if (Find("Batter/Page1").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = string.Format("{0:.##0}", batterStats.bs.ba);
                UIUtils.Find<UILabel>(go, "Data2/Label").text = batterStats.g.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = batterStats.bs.pa.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = batterStats.bs.ab.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = batterStats.bs.h.ToString();
            }

            if (Find("Batter/Page2").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = batterStats.bs.h2.ToString();
                UIUtils.Find<UILabel>(go, "Data2/Label").text = batterStats.bs.h3.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = batterStats.bs.hr.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = batterStats.bs.r.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = batterStats.bs.rbi.ToString();
            }

            if (Find("Batter/Page3").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = batterStats.bs.so.ToString();
                UIUtils.Find<UILabel>(go, "Data2/Label").text = batterStats.bs.bb.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = batterStats.bs.hbp.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = batterStats.bs.sh.ToString();
                // sb is read from rs here and e on Page4 from fs, the same objects
                // SetPlayerBatterRanking uses for SB and E.
                UIUtils.Find<UILabel>(go, "Data5/Label").text = batterStats.rs.sb.ToString();
            }

            if (Find("Batter/Page4").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = string.Format("{0:.##0}", batterStats.bs.obp);
                UIUtils.Find<UILabel>(go, "Data2/Label").text = string.Format("{0:.##0}", batterStats.bs.slg);
                UIUtils.Find<UILabel>(go, "Data3/Label").text = string.Format("{0:.##0}", batterStats.bs.basp);
                UIUtils.Find<UILabel>(go, "Data4/Label").text = batterStats.bs.gdp.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = batterStats.fs.e.ToString();
            }
        }

        void DrawPitcherRecord(GameObject go, object value)
        {
            SingleLeaguePlayerStats pitcherStats = value as SingleLeaguePlayerStats;
            UIUtils.Find<UILabel>(go, "Ranking/Label").text = pitcherStats.rank.ToString();
            UIUtils.Find<UILabel>(go, "Team/TeamName").text = standingData.teamStats.Find((p) => p.teamId == pitcherStats.teamId).teamName;
            PlayerOrigin playerOrigin = CommonData.FindPlayerOrigin(pitcherStats.playerOriginId);

            bool myTeam = (pitcherStats.teamId == growthPlayer.userAiTeamId) ? true : false;
            UIUtils.Find(go, "On").SetActive(myTeam);
            UIUtils.Find(go, "On/My").SetActive((CommonData.FindPlayer(pitcherStats.playerId) != null));
            UIUtils.Find<UILabel>(go, "Team/PlayerName").text = playerOrigin.name;

            foreach (Transform child in go.transform)
            {
                if (child.name != "On")
                {
                    // Pitcher rows use the red row sprites, with the same name-parity rule as the
                    // other tables.
                    child.GetComponent<UISprite>().spriteName = (go.name[go.name.Length - 1] % 2) != 0 ? "table_red_3" : "table_red_2";
                }
            }

            if (Find("Pitcher/Page1").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = string.Format("{0:F2}", pitcherStats.ps.era);
                UIUtils.Find<UILabel>(go, "Data2/Label").text = pitcherStats.g.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = pitcherStats.ps.w.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = pitcherStats.ps.l.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = string.Format("{0:.##0}", pitcherStats.ps.wr);
            }

            if (Find("Pitcher/Page2").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = pitcherStats.ps.hld.ToString();
                UIUtils.Find<UILabel>(go, "Data2/Label").text = pitcherStats.ps.hldp.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = pitcherStats.ps.sv.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = pitcherStats.ps.cg.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = pitcherStats.ps.sho.ToString();
            }

            if (Find("Pitcher/Page3").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = pitcherStats.ps.wwowh.ToString();

                // ip keeps thirds of an inning in its first decimal. For 6.2 the fraction 0.2
                // divided by 0.1 rounds to 2, showing 6 over 2/3 on two lines; Round absorbs the
                // floating error in the fraction. A whole 7.0 shows as 7.
                if (pitcherStats.ps.ip - (int)pitcherStats.ps.ip > 0)
                {
                    UIUtils.Find<UILabel>(go, "Data2/Label").text = string.Format("{0}\n{1}/3", (int)pitcherStats.ps.ip, (int)System.Math.Round((pitcherStats.ps.ip - (int)pitcherStats.ps.ip) / 0.1));
                }
                else
                {
                    UIUtils.Find<UILabel>(go, "Data2/Label").text = string.Format("{0}", (int)pitcherStats.ps.ip);
                }
                UIUtils.Find<UILabel>(go, "Data3/Label").text = pitcherStats.ps.h.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = pitcherStats.ps.hr.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = pitcherStats.ps.k.ToString();
            }

            if (Find("Pitcher/Page4").activeSelf)
            {
                UIUtils.Find<UILabel>(go, "Data1/Label").text = pitcherStats.ps.bb.ToString();
                UIUtils.Find<UILabel>(go, "Data2/Label").text = pitcherStats.ps.hb.ToString();
                UIUtils.Find<UILabel>(go, "Data3/Label").text = pitcherStats.ps.wp.ToString();
                UIUtils.Find<UILabel>(go, "Data4/Label").text = pitcherStats.ps.r.ToString();
                UIUtils.Find<UILabel>(go, "Data5/Label").text = pitcherStats.ps.er.ToString();
            }
        }

        /**
         * @brief Top 을 그려줍니다.
         */
        void DrawTopRecord(PlayerStatType playerStatType, PositionGroup positionGroup)
        {
            // Batter cards live on Top/Page1 and pitcher cards on Top/Page2; each slot under the
            // page is named after its PlayerStatType.
            string pageName = "";
            if (positionGroup == PositionGroup.BATTER)
            {
                pageName = "Page1";
            }
            else
            {
                pageName = "Page2";
            }

            // ERA is drawn even when its value is 0; any other stat with value 0 shows the empty
            // message instead of a card.
            if (standingData.topPlayers[playerStatType].value != 0 || playerStatType == PlayerStatType.ERA)
            {
                long teamId = standingData.topPlayers[playerStatType].teamId;

                bool myTeam = (teamId == growthPlayer.userAiTeamId) ? true : false;

                Find<UILabel>("Top/{0}/{1}/Empty", pageName, playerStatType.ToString()).text = string.Empty;

                Find("Top/{0}/{1}/On", pageName, playerStatType.ToString()).SetActive(myTeam);
                // The On/Icon child marks a top player that CommonData.FindPlayer finds among the
                // user's players.
                Find("Top/{0}/{1}/On/Icon", pageName, playerStatType.ToString()).SetActive((CommonData.FindPlayer(standingData.topPlayers[playerStatType].playerId) != null));

                Find("Top/{0}/{1}/Empty", pageName, playerStatType.ToString()).SetActive(false);
                Find("Top/{0}/{1}/Card", pageName, playerStatType.ToString()).SetActive(true);
                // This replaces the BA placeholder InitCard put on the card, so a long press opens
                // the player for this stat.
                Find<DataHolder>("Top/{0}/{1}/Card", pageName, playerStatType.ToString()).Data = standingData.topPlayers[playerStatType];
                // Team names come from leagueTeams matched by userId, so the top player's teamId
                // must be found there.
                Find<UILabel>("Top/{0}/{1}/Record/TeamName", pageName, playerStatType.ToString()).text = growthLeagueStandingData.leagueTeams.Find((p) => p.userId == teamId).name;

                // BA, WR and OBP use the three-decimal rate format, ERA two decimals, and every
                // other stat is cast to an integer, so 31.0 shows as 31.
                if (playerStatType == PlayerStatType.BA ||
                    playerStatType == PlayerStatType.WR ||
                    playerStatType == PlayerStatType.OBP)
                {
                    Find<UILabel>("Top/{0}/{1}/Record/Value", pageName, playerStatType.ToString()).text = string.Format("{0:.##0}", standingData.topPlayers[playerStatType].value);
                }
                else if (playerStatType == PlayerStatType.ERA)
                {
                    Find<UILabel>("Top/{0}/{1}/Record/Value", pageName, playerStatType.ToString()).text = string.Format("{0:F2}", standingData.topPlayers[playerStatType].value);
                }
                else
                {
                    Find<UILabel>("Top/{0}/{1}/Record/Value", pageName, playerStatType.ToString()).text = ((int)standingData.topPlayers[playerStatType].value).ToString();
                }
            }
            else
            {
                // The empty state hides the card and the team highlight and clears the record
                // labels, so nothing from an earlier draw of this slot remains.
                Find("Top/{0}/{1}/Empty", pageName, playerStatType.ToString()).SetActive(true);

                Find("Top/{0}/{1}/Card", pageName, playerStatType.ToString()).SetActive(false);
                Find("Top/{0}/{1}/On", pageName, playerStatType.ToString()).SetActive(false);

                Find<UILabel>("Top/{0}/{1}/Empty", pageName, playerStatType.ToString()).text = string.Format(Localization.Get("singleLeague_popup_ranking_text01"));
                Find<UILabel>("Top/{0}/{1}/Record/TeamName", pageName, playerStatType.ToString()).text = string.Empty;
                Find<UILabel>("Top/{0}/{1}/Record/Value", pageName, playerStatType.ToString()).text = string.Empty;
            }
        }

        /**
         * @brief Player셀 , Team셀를 클릭했을 때 발생시키는 이벤트입니다.
         * @param DataHolder 클릭된 데이터.
         */
        void OnClickTeamInfo(DataHolder dataHolder)
        {
            // Team rows hold SingleLeagueTeamStats and player rows SingleLeaguePlayerStats; both
            // end the same way, opening the growth player's own info for the user's AI team and
            // the team info popup for any other team.
            if (dataHolder.Data is SingleLeagueTeamStats)
            {
                SingleLeagueTeamStats teamInfo = dataHolder.Data as SingleLeagueTeamStats;

                if (teamInfo.teamId == growthPlayer.userAiTeamId)
                {
                    UIManager.Instance.Popup<GrowthLeaguePlayerInfo>().Open(growthPlayer);
                }
                else
                {
                    LeagueTeamInfoPopup.OpenGrowthLeagueTeam(teamInfo.teamId);
                }
            }
            else
            {
                SingleLeaguePlayerStats teamInfo = dataHolder.Data as SingleLeaguePlayerStats;

                if (teamInfo.teamId == growthPlayer.userAiTeamId)
                {
                    UIManager.Instance.Popup<GrowthLeaguePlayerInfo>().Open(growthPlayer);
                }
                else
                {
                    LeagueTeamInfoPopup.OpenGrowthLeagueTeam(teamInfo.teamId);
                }
            }
        }

        /**
         * @brief 타자랭킹에서 셀을 클릭했을 때 발생시키는 이벤트입니다.
         * @param clickBatterStatType 클릭된 StatType.
         */
        void OnClickBatterRecord(PlayerStatType clickBatterStatType)
        {
            // Clicking a column header sorts the batter table by that stat.
            SortStandingData(clickBatterStatType, PositionGroup.BATTER);
        }

        /**
         * @brief 투수랭킹에서 셀을 클릭했을 때 발생시키는 이벤트입니다.
         * @param clickBatterStatType 클릭된 StatType.
         */
        void OnClickPitcherRecord(PlayerStatType clickBatterStatType)
        {
            SortStandingData(clickBatterStatType, PositionGroup.PITCHER);
        }

        void SetPage(string teamName, string pageName = null)
        {
            // Pages are children named PageN numbered from 1; currentPage is the number of the
            // active one, and childCount how many exist.
            int childCount = 0;
            int currentPage = 0;

            foreach (Transform child in Find<Transform>(teamName))
            {
                if (child.name.Contains("Page"))
                {
                    if (child.gameObject.activeSelf)
                    {
                        // If more than one page were active, the last one found would win.
                        currentPage = int.Parse(child.name.Replace("Page", string.Empty));
                    }
                    childCount++;
                }
            }

            if (pageName != null)
            {
                // Back hides the current page and shows the one before it. The button states set
                // below keep Back off on Page1 and Next off on the last page, so the step stays
                // within 1 to childCount.
                if (pageName == "Back")
                {
                    Find("{0}/Page{1}", teamName, currentPage).SetActive(false);
                    Find("{0}/Page{1}", teamName, currentPage - 1).SetActive(true);
                    currentPage--;
                }

                if (pageName == "Next")
                {
                    Find("{0}/Page{1}", teamName, currentPage).SetActive(false);
                    Find("{0}/Page{1}", teamName, currentPage + 1).SetActive(true);
                    currentPage++;
                }
            }

            // Four pages with Page2 active and Next pressed: Page3 becomes active, currentPage is
            // 3, neither end matches, so both buttons are enabled and the label reads 3/4.
            if (currentPage == 1)
            {
                Find<UIButton>("{0}/Frame/Back", teamName).isEnabled = false;
                Find<UIButton>("{0}/Frame/Next", teamName).isEnabled = true;
            }
            else if (currentPage == childCount)
            {
                Find<UIButton>("{0}/Frame/Back", teamName).isEnabled = true;
                Find<UIButton>("{0}/Frame/Next", teamName).isEnabled = false;
            }
            else
            {
                Find<UIButton>("{0}/Frame/Back", teamName).isEnabled = true;
                Find<UIButton>("{0}/Frame/Next", teamName).isEnabled = true;
            }

            foreach (Transform child in Find<Transform>("{0}/Frame", teamName))
            {
                if (child.name.Contains("Page"))
                {
                    // The indicator whose PageN number equals currentPage gets page_on; all others
                    // get page_off.
                    child.GetComponent<UISprite>().spriteName = int.Parse(child.name.Replace("Page", string.Empty)) == currentPage ? "page_on" : "page_off";
                }
            }
            Find<UILabel>("{0}/Frame/Label", teamName).text = currentPage + "/" + childCount;
        }

        void OnClickTeamTab(string pageName = null)
        {
            // The page is switched before Data is rebound, so DrawTeamRecord sees the new active
            // page when it fills the rows.
            SetPage("Team", pageName);
            Find<DataHolder>("Team/Record/Scroll/Data").Data = standingData.teamStats;
        }

        void OnClickBatterTab(PlayerStatType playerStatType, string pageName = null)
        {
            SetPage("Batter", pageName);
            // Starts at the Batter root and narrows to the active page so its column headers can
            // be relabeled.
            Transform currentPage = Find<Transform>("Batter");

            foreach (Transform child in currentPage)
            {
                if (child.name.Contains("Page") && child.gameObject.activeSelf)
                {
                    currentPage = child;
                }
            }
            GameObject go = currentPage.gameObject;

            foreach (Transform trans in currentPage)
            {
                if (trans.name != "On")
                {
                    // Every header other than On must be named after a PlayerStatType. Sortable
                    // headers are underlined with NGUI's [u] markup, while B_G, PA and AB, which
                    // have no sort button, stay plain.
                    string localizationName = PlayerStatTypeUtils.GetLocalization((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), trans.name));

                    if (trans.name == "B_G" || trans.name == "PA" || trans.name == "AB")
                    {
                        UIUtils.Find<UILabel>(go, "{0}/Label", trans.name).text = string.Format(Localization.Get(localizationName));
                    }
                    else
                    {
                        UIUtils.Find<UILabel>(go, "{0}/Label", trans.name).text = string.Format("[u]" + Localization.Get(localizationName) + "[/u]");
                    }
                }
            }

            // Binding sortStandData[playerStatType] directly assumes the stat is already cached;
            // OnShow and the page buttons only pass stats that are.
            Find<DataHolder>("Batter/Record/Scroll/Data").Data = sortStandData[playerStatType];
        }

        void OnClickPitcherTab(PlayerStatType playerStatType, string pageName = null)
        {
            SetPage("Pitcher", pageName);
            Transform currentPage = Find<Transform>("Pitcher");

            foreach (Transform child in currentPage)
            {
                if (child.name.Contains("Page") && child.gameObject.activeSelf)
                {
                    currentPage = child;
                }
            }

            GameObject go = currentPage.gameObject;
            foreach (Transform trans in currentPage)
            {
                if (trans.name != "On")
                {
                    // Same header rule as the batter tab; P_G and L are the pitcher columns left
                    // plain.
                    string localizationName = PlayerStatTypeUtils.GetLocalization((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), trans.name));
                    if (trans.name == "P_G" || trans.name == "L")
                    {
                        UIUtils.Find<UILabel>(go, "{0}/Label", trans.name).text = string.Format(Localization.Get(localizationName));
                    }
                    else
                    {
                        UIUtils.Find<UILabel>(go, "{0}/Label", trans.name).text = string.Format("[u]" + Localization.Get(localizationName) + "[/u]");
                    }
                }
            }

            Find<DataHolder>("Pitcher/Record/Scroll/Data").Data = sortStandData[playerStatType];
        }

        void OnClickTopBatterTab(string pageName = null)
        {
            // Draws the batter cards whatever page SetPage ends on; Back is the only button wired
            // to this call and it leads to Page1.
            SetPage("Top", pageName);

            foreach (Transform child in transform.Find("Top/Page1"))
            {
                if (child.name != "Top")
                {
                    // Each slot name is parsed to the stat whose top player it shows.
                    DrawTopRecord((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), child.name), PositionGroup.BATTER);
                }
            }
        }

        void OnClickTopPitcherTab(string pageName = null)
        {
            SetPage("Top", pageName);

            foreach (Transform child in transform.Find("Top/Page2"))
            {
                if (child.name != "Top")
                {
                    DrawTopRecord((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), child.name), PositionGroup.PITCHER);
                }
            }
        }

        void SortStandingData(PlayerStatType playerStatType, PositionGroup positionGroup)
        {
            // A stat seen for the first time is fetched and ranked in GetGrowthLeagueStanding,
            // which also updates the selected stat and binding. A cached stat switches the binding
            // at once, since its ranks were assigned when it was stored.
            if (!sortStandData.ContainsKey(playerStatType))
            {
                StartCoroutine(GetGrowthLeagueStanding(playerStatType, positionGroup));
            }
            else
            {
                if (positionGroup == PositionGroup.BATTER)
                {
                    clickBatterStatType = playerStatType;
                    Find<DataHolder>("Batter/Record/Scroll/Data").Data = sortStandData[playerStatType];
                }
                else
                {
                    clickPitcherStatType = playerStatType;
                    Find<DataHolder>("Pitcher/Record/Scroll/Data").Data = sortStandData[playerStatType];
                }
            }
        }

        void SetTeamRanking()
        {
            // Treats the order of standingData.teamStats as the standings order: index 0 is the
            // leader and ranks are found by comparing neighbours.
            int rank = 1;
            bool equalToTeamInfo = true;
            int totalGameCount = growthLeagueStandingData.totalGameCount;
            SingleLeagueTeamStats firstTeamInfo = new SingleLeagueTeamStats();
            SingleLeagueTeamStats firstNextTeamInfo = new SingleLeagueTeamStats();

            for (int i = 0; i < standingData.teamStats.Count; i++)
            {
                // Games behind the first team: with it at 60-40 and this team at 55-44,
                // ((60-55)+(44-40))/2 = 4.5.
                double gb = ((maxTeamInfoValue.w - standingData.teamStats[i].w) + (standingData.teamStats[i].l - maxTeamInfoValue.l)) / 2.0;
                standingData.teamStats[i].gb = gb;
                // Names come from leagueTeams by userId, so every teamId needs a matching entry.
                standingData.teamStats[i].teamName = growthLeagueStandingData.leagueTeams.Find((p) => p.userId == standingData.teamStats[i].teamId).name;

                if (i != 0)
                {
                    // Ties on win rate share a rank and the next different team jumps to its
                    // position: win rates .600, .600, .550 give ranks 1, 1, 3.
                    if (!standingData.teamStats[i].wr.Equals(standingData.teamStats[i - 1].wr))
                    {
                        rank = i + 1;

                        // Records as firstNextTeamInfo the first team whose win rate and gb both
                        // differ from the team above it; in the example the .550 team qualifies if
                        // its gb also differs.
                        if (!standingData.teamStats[i].gb.Equals(standingData.teamStats[i - 1].gb))
                        {
                            rank = i + 1;
                            if (equalToTeamInfo == true)
                            {
                                firstNextTeamInfo = standingData.teamStats[i];
                                equalToTeamInfo = false;
                            }
                        }
                    }
                }
                standingData.teamStats[i].rank = rank;
            }
            // Index 0 always gets rank 1, so this finds the first team in the list.
            firstTeamInfo = standingData.teamStats.Find((p) => p.rank == 1);
            // With 100 games, a next team at 40 l and 2 d, and a leader at 4 d and 55 w:
            // (100-40-2) times 96 over 96 is 58, so the value is 58 - 55 + 0.5 = 3.5.
            magicNumber = System.Math.Round(((totalGameCount - firstNextTeamInfo.l - firstNextTeamInfo.d) * (totalGameCount - firstTeamInfo.d)) / (totalGameCount - firstTeamInfo.d) - firstTeamInfo.w + 0.5, 1);//(전체게임 홈게임 -d) * (홈게임 - 1등d ) / (홈게임 - 1등d) - w + 0.5
        }

        /**
         * @brief playerStatType에 따라 번호를 붙여줍니다.
         * @param playerStatType 캐싱될 StatType의 키 값.
         **/
        void SetPlayerBatterRanking(PlayerStatType playerStatType)
        {
            int rank = 1;
            // Field name of the stat, read by reflection from the part of the record that holds
            // it.
            string fieldName = PlayerStatTypeUtils.GetFieldName(playerStatType);

            // The list is not sorted here; ranks follow the order the list arrived in, with ties
            // sharing a rank and index 0 always getting rank 1.
            for (int i = 0; i < sortStandData[playerStatType].Count; i++)
            {
                if (playerStatType == PlayerStatType.SB)
                {
                    // SB is read from rs and E from fs; every other batter stat except BA is read
                    // from bs.
                    FieldInfo fieldInfo = sortStandData[playerStatType][i].rs.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);

                    if (i != 0)
                    {
                        if (!fieldInfo.GetValue(sortStandData[playerStatType][i].rs).Equals(fieldInfo.GetValue(sortStandData[playerStatType][i - 1].rs)))
                        {
                            rank = i + 1;
                        }
                    }
                }
                else if (playerStatType == PlayerStatType.E)
                {
                    FieldInfo fieldInfo = sortStandData[playerStatType][i].fs.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);

                    if (i != 0)
                    {
                        if (!fieldInfo.GetValue(sortStandData[playerStatType][i].fs).Equals(fieldInfo.GetValue(sortStandData[playerStatType][i - 1].fs)))
                        {
                            rank = i + 1;
                        }
                    }
                }
                else
                {
                    if (playerStatType == PlayerStatType.BA)
                    {
                        if (i != 0)
                        {
                            // A BA tie needs ba, pa and g all equal; a difference in any one
                            // starts a new rank.
                            if (!sortStandData[playerStatType][i].bs.ba.Equals(sortStandData[playerStatType][i - 1].bs.ba) ||
                                !sortStandData[playerStatType][i].bs.pa.Equals(sortStandData[playerStatType][i - 1].bs.pa) ||
                                !sortStandData[playerStatType][i].g.Equals(sortStandData[playerStatType][i - 1].g)
                               )
                            {
                                rank = i + 1;
                            }
                        }
                    }
                    else
                    {
                        // GetValue boxes the field, and Equals on boxed values compares by value,
                        // so equal numbers count as a tie.
                        FieldInfo fieldInfo = sortStandData[playerStatType][i].bs.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);

                        if (i != 0)
                        {
                            if (!fieldInfo.GetValue(sortStandData[playerStatType][i].bs).Equals(fieldInfo.GetValue(sortStandData[playerStatType][i - 1].bs)))
                            {
                                rank = i + 1;
                            }
                        }
                    }
                }

                sortStandData[playerStatType][i].rank = rank;
            }
        }

        /**
         * @brief playerStatType에 따라 번호를 붙여줍니다.
         * @param playerStatType 캐싱될 StatType의 키 값.
         **/
        void SetPlayerPitcherRanking(PlayerStatType playerStatType)
        {
            // Same rank rule as the batter method, reading pitcher fields from ps.
            int rank = 1;
            string fieldName = PlayerStatTypeUtils.GetFieldName(playerStatType);

            for (int i = 0; i < sortStandData[playerStatType].Count; i++)
            {
                if (playerStatType == PlayerStatType.ERA)
                {
                    if (i != 0)
                    {
                        // An ERA tie needs g, ip and era all equal.
                        if (!sortStandData[playerStatType][i].g.Equals(sortStandData[playerStatType][i - 1].g) ||
                            !sortStandData[playerStatType][i].ps.ip.Equals(sortStandData[playerStatType][i - 1].ps.ip) ||
                            !sortStandData[playerStatType][i].ps.era.Equals(sortStandData[playerStatType][i - 1].ps.era)
                           )
                        {
                            rank = i + 1;
                        }
                    }
                }
                else
                {
                    FieldInfo fieldInfo = sortStandData[playerStatType][i].ps.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);

                    if (i != 0)
                    {
                        if (!fieldInfo.GetValue(sortStandData[playerStatType][i].ps).Equals(fieldInfo.GetValue(sortStandData[playerStatType][i - 1].ps)))
                        {
                            rank = i + 1;
                        }
                    }
                }

                sortStandData[playerStatType][i].rank = rank;
            }
        }

        IEnumerator GetGrowthLeagueStanding(PlayerStatType playerStatType, PositionGroup positionGroup)
        {
            // The finally block clears Loading whether the request succeeds, fails or throws, and
            // using disposes the request.
            try
            {
                using (HttpRequest httpReq = HttpApi.GetGrowthLeagueStanding(playerStatType))
                {
                    // Loading is raised only around the request, after the request object has been
                    // created.
                    Loading = true;
                    yield return httpReq.Send();

                    if (httpReq.IsSucceeded)
                    {
                        LeagueRankingStandingData refreshedData = httpReq.ResponseJson<LeagueRankingStandingData>();
                        // This local standingData shadows the field; the team table and top cards
                        // keep the data from Open.
                        StandingData standingData = refreshedData.standingData;

                        List<SingleLeagueTeamStats> sortTeamStats = standingData.teamStats;
                        List<SingleLeaguePlayerStats> sortBatterStats = null;
                        List<SingleLeaguePlayerStats> sortPitcherStats = null;

                        if (positionGroup == PositionGroup.BATTER)
                        {
                            sortBatterStats = refreshedData.lstGrowthStat;
                            // Insert changes refreshedData.lstGrowthStat itself, so the response
                            // stored in CommonData below also carries this record at index 0.
                            // myStat must hold at least one entry.
                            sortBatterStats.Insert(0, refreshedData.myStat[0]);     //0번에 내 기록을 넣는다.
                            sortStandData[playerStatType] = sortBatterStats;
                            // Ranking runs after the insert, so the inserted record takes part
                            // and, at index 0, gets rank 1.
                            SetPlayerBatterRanking(playerStatType);
                            clickBatterStatType = playerStatType;
                            Find<DataHolder>("Batter/Record/Scroll/Data").Data = sortStandData[playerStatType];
                        }
                        else
                        {
                            sortPitcherStats = refreshedData.lstGrowthStat;
                            sortPitcherStats.Insert(0, refreshedData.myStat[0]);    //0번에 내 기록을 넣는다.
                            sortStandData[playerStatType] = sortPitcherStats;
                            SetPlayerPitcherRanking(playerStatType);
                            clickPitcherStatType = playerStatType;
                            Find<DataHolder>("Pitcher/Record/Scroll/Data").Data = sortStandData[playerStatType];
                        }

                        // Only a successful response reaches this point; after a failure nothing
                        // is cached, so clicking the same column again sends a new request.
                        CommonData.leagueRankingStandingData = refreshedData;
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
                using (HttpRequest httpReq = HttpApi.GetPlayerDetailInfo(userId, playerId))
                {
                    Loading = true;
                    // The team popup for the owner opens before the request is sent; the player
                    // view opens on top of it only if the request succeeds.
                    LeagueTeamInfoPopup.OpenGrowthLeagueTeam(userId);

                    yield return httpReq.Send();

                    if (httpReq.IsSucceeded)
                    {
                        PlayerDetailInfo playerDetailInfo = new PlayerDetailInfo();

                        // The growth player is read from the GrowthPlayer key of the response,
                        // along with health values and the season number passed on below.
                        playerDetailInfo.UpdateFrom(httpReq.DictPrm<GrowthPlayer>("GrowthPlayer"));
                        playerDetailInfo.healthFreeUtc = httpReq.DictPrm<long>("healthFreeUtc");
                        playerDetailInfo.healthReward = httpReq.DictPrm<int>("healthReward");

                        // Opens the player inside the team popup opened above, with false as the
                        // last argument, where the AI path below passes true.
                        UIManager.Instance.Popup<LeagueTeamInfoPopup>().OpenGrowthLeaguePlayer(userId, playerDetailInfo, httpReq.DictPrm<int>("seasonNo"), false);
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        IEnumerator GetAiPlayer(long aiTeamId, long playerId)
        {
            try
            {
                using (HttpRequest httpReq = HttpApi.GrowthLeagueAiPlayer(aiTeamId, playerId))
                {
                    Loading = true;
                    yield return httpReq.Send();

                    if (httpReq.IsSucceeded)
                    {
                        PlayerDetailInfo playerDetailInfo = new PlayerDetailInfo();

                        // The AI response is read from the growthPlayer key, and AiPlayerInfoPopup
                        // receives the AI team id along with the details.
                        playerDetailInfo.UpdateFrom(httpReq.DictPrm<GrowthPlayer>("growthPlayer"));
                        playerDetailInfo.healthFreeUtc = httpReq.DictPrm<long>("healthFreeUtc");
                        playerDetailInfo.healthReward = httpReq.DictPrm<int>("healthReward");
                        UIManager.Instance.Popup<AiPlayerInfoPopup>().Open(playerDetailInfo, httpReq.DictPrm<int>("seasonNo"), true, aiTeamId);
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
