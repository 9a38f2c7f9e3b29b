/*
 * Shows a league standings popup with three tabs (team records, batter rankings and pitcher
 * rankings), each split into column pages that Back and Next step through. Open stores the
 * standings and schedule, seeds the stat cache with the batting-average and ERA lists, and
 * computes per-column team bests. It then derives games behind, ranks and the magic number before
 * showing the layer. OnFirstShow wires the buttons and scroll-panel hooks, OnShow binds the
 * default lists, and the Draw methods fill each row by whichever page is active. Clicking a
 * sortable header binds a cached list, or fetches, ranks and caches it by stat type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
	public class SingleLeagueRankingPopup : NGUIPopup
	{
        /// <summary>
        /// Tab identifiers given to LayerUtils in OnFirstShow and Open; Open selects the one its
        /// caller passes.
        /// </summary>
        public enum Tabs
        {
            Team,
            Batter,
            Pitcher,
        }		
		
		/// <summary>
		/// Number of Data labels in a team row; DrawTeamRecord uses it to reset Data1 through Data6
		/// to white.
		/// </summary>
		int teamDataCount = 6;
		StandingData standingData;
		/// <summary>
		/// Ranked player lists keyed by the stat they are ordered by. Open adds BA and ERA from the
		/// standings and GetSingleStandings adds the rest, so a key exists only once its list can
		/// be bound.
		/// </summary>
		Dictionary<PlayerStatType, List<SingleLeaguePlayerStats>> sortStandData;
		/// <summary>
		/// Holds per-column bests, not totals. w and l copy the first team in the standings; the
		/// others hold the highest runs, home runs, steals and average and the lowest runs allowed
		/// and ERA.
		/// </summary>
		SingleLeagueTeamStats maxTeamInfoValue;

		/// <summary>
		/// Stat the batter list is currently ordered by; Back and Next pass it on so a page change
		/// keeps the chosen order. It is assigned only after its list is in the cache.
		/// </summary>
		PlayerStatType clickBatterStatType;
		PlayerStatType clickPitcherStatType;
        /// <summary>
        /// Computed in SetTeamRanking and shown in place of games behind on the first-place row
        /// late in the season.
        /// </summary>
        double magicNumber;
        /// <summary>
        /// Supplies the total rounds, played games and team names used for ranking and drawing.
        /// </summary>
        SingleLeagueSchedule scheduleData;

		public SingleLeagueRankingPopup()
		{	
		}
		
 		/// <summary>
 		/// Each call starts from new state, so the fresh dictionary drops any lists fetched during
 		/// an earlier opening. ListMaxValue must run before SetTeamRanking, because games behind is
 		/// measured against the w and l it stores. The popup state is returned after the layer is
 		/// shown and the tab selected.
 		/// </summary>
 		public PopupState Open(StandingData data, SingleLeagueSchedule schedule, Tabs tabs)
		{	
			standingData = new StandingData();
			maxTeamInfoValue = new SingleLeagueTeamStats();
			sortStandData = new Dictionary<PlayerStatType, List<SingleLeaguePlayerStats>>(); 	
			clickBatterStatType = PlayerStatType.BA;
			clickPitcherStatType = PlayerStatType.ERA;
			scheduleData = schedule;

			standingData = data;
			
			// Seeds the cache with the two lists the standings already carry, which OnShow binds
			// as the default orders.
			sortStandData[PlayerStatType.BA] = standingData.batterStats;
			sortStandData[PlayerStatType.ERA] = standingData.pitcherStats;

			ListMaxValue(standingData);			
			SetTeamRanking();
			
			ShowLayer();
			LayerUtils.SelectTab<Tabs>(this, tabs);
			return this.state;
		}
		
		protected override void OnFirstShow()
		{
			LayerUtils.SetupTabs<Tabs>(this, null);
			
			#region Tab
			// Each tab button gets only a click sound here.
			Find<UIButton>("TabButtons/Team").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			}));
			
			Find<UIButton>("TabButtons/Batter").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			}));
			
			Find<UIButton>("TabButtons/Pitcher").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			}));			
			#endregion
			
			#region 팀별 성적
			// Back and Next each get two handlers on every tab: one moves the page and one plays a
			// sound.
			Find<UIButton>("Team/Frame/Back").onClick.Add(new EventDelegate(delegate() 
			{
				OnClickTeamTab("Back");
			}));
			
			Find<UIButton>("Team/Frame/Back").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			}));

			Find<UIButton>("Team/Frame/Next").onClick.Add(new EventDelegate(delegate() 
			{
				OnClickTeamTab("Next");
			}));
			
			Find<UIButton>("Team/Frame/Next").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			}));

			#endregion

			#region 타자별 성적
			Find<UIButton>("Batter/Frame/Back").onClick.Add(new EventDelegate(delegate() 
			{
				// Passes the current sort stat so the list shown after the page change keeps its
				// order.
				OnClickBatterTab(clickBatterStatType, "Back");				
			}));
			
			Find<UIButton>("Batter/Frame/Back").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			}));

			Find<UIButton>("Batter/Frame/Next").onClick.Add(new EventDelegate(delegate() 
			{
				OnClickBatterTab(clickBatterStatType, "Next");				
			}));
			
			Find<UIButton>("Batter/Frame/Next").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			}));
			#endregion

			#region 투수별 성적
			Find<UIButton>("Pitcher/Frame/Back").onClick.Add(new EventDelegate(delegate() 
			{
				OnClickPitcherTab(clickPitcherStatType, "Back");				
			}));
			
			Find<UIButton>("Pitcher/Frame/Back").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			}));

			Find<UIButton>("Pitcher/Frame/Next").onClick.Add(new EventDelegate(delegate() 
			{
				OnClickPitcherTab(clickPitcherStatType, "Next");				
			}));
			
			Find<UIButton>("Pitcher/Frame/Next").onClick.Add(new EventDelegate(delegate() 
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_RADIO_BTN");
			}));
			#endregion

			#region List OnClick Event			
			// Every child of a Batter page except the On marker and the B_G, PA and AB headers
			// becomes a sort button. Its name must be a PlayerStatType member, because the click
			// parses it with Enum.Parse.
			foreach (Transform trans in Find<Transform>("Batter"))
			{
				if (trans.name.Contains("Page"))
				{
					foreach (Transform obj in trans)
					{
						if (obj.name != "On" && obj.name != "B_G" && obj.name != "PA" && obj.name != "AB")
						{
							InitBatterOnClick(trans.name, obj.name);
						}
					}
				}
			}

			// Same wiring for pitcher pages, where P_G and L are the headers that do not sort.
			foreach (Transform trans in Find<Transform>("Pitcher"))
			{
				if (trans.name.Contains("Page"))
				{
					foreach (Transform obj in trans)
					{
						if (obj.name != "On" && obj.name != "P_G" && obj.name != "L")
						{
							InitPitcherOnClick(trans.name, obj.name);
						}
					}
				}
			}
		
			#endregion

			#region Scroll Data Func
			// Each list gets a create hook that wires row clicks and a render hook that fills the
			// row's labels.
			Find<DataScrollPanel>("Team/Record/Scroll/Data").OnCreateItem = OnCreateTeamInfo;
			Find<DataScrollPanel>("Team/Record/Scroll/Data").RenderItem = DrawTeamRecord;
		
			Find<DataScrollPanel>("Batter/Record/Scroll/Data").OnCreateItem = OnCreateBatterInfo;
			Find<DataScrollPanel>("Batter/Record/Scroll/Data").RenderItem = DrawBatterRecord;
			
			Find<DataScrollPanel>("Pitcher/Record/Scroll/Data").OnCreateItem = OnCreatePitcherInfo;
			Find<DataScrollPanel>("Pitcher/Record/Scroll/Data").RenderItem = DrawPitcherRecord;
			#endregion
		}
			
		protected override void OnShow()
		{
			// With no page name the team tab keeps its active page and only refreshes the button
			// states and page indicators.
			OnClickTeamTab();
			
			// Ranks are assigned before binding so the Ranking column has values; BA and ERA are
			// the default orders.
			SetPlayerBatterRanking(PlayerStatType.BA);
			OnClickBatterTab(PlayerStatType.BA);
			
			SetPlayerPitcherRanking(PlayerStatType.ERA);
			OnClickPitcherTab(PlayerStatType.ERA);
		}	
		
		#region Event - OnClick

		/// <summary>
		/// The handler reads DataHolder.Data when clicked, not when created, so it opens the team
		/// of whatever record the row holds at that moment. On team rows the whole Team cell is the
		/// button.
		/// </summary>
		private void OnCreateTeamInfo(GameObject go)
		{
			DataHolder dataHolder = go.GetComponent<DataHolder>();

			UIButton button = go.Find<UIButton>("Team");
			EventDelegate.Add(button.onClick, delegate() {
				OnClickTeamInfo(dataHolder);
			});
		}
		
		/// <summary>
		/// On player rows only the team name label opens the team.
		/// </summary>
		private void OnCreateBatterInfo(GameObject go)
		{
			DataHolder dataHolder = go.GetComponent<DataHolder>();

			UIButton button = go.Find<UIButton>("Team/TeamName");
			EventDelegate.Add(button.onClick, delegate() {
				OnClickTeamInfo(dataHolder);
			});
		}
		
		private void OnCreatePitcherInfo(GameObject go)
		{
			DataHolder dataHolder = go.GetComponent<DataHolder>();

			UIButton button = go.Find<UIButton>("Team/TeamName");
			EventDelegate.Add(button.onClick, delegate() {
				OnClickTeamInfo(dataHolder);
			});
		}
		
		private void InitBatterOnClick(string name, string child)
		{
			// The child name is parsed only when the button is clicked, so it must match a
			// PlayerStatType member by then.
			EventDelegate.Add(Find<UIButton>("Batter/{0}/{1}", name, child).onClick, delegate() 
		    {
				OnClickBatterRecord((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), child));
			});
			
		}
		
		private void InitPitcherOnClick(string name, string child)
		{
			EventDelegate.Add(Find<UIButton>("Pitcher/{0}/{1}", name, child).onClick, delegate() 
		    {
				OnClickPitcherRecord((PlayerStatType)System.Enum.Parse(typeof(PlayerStatType), child));
			});
		}
		#endregion

		/// <summary>
		/// Each sort reorders the returned list so its first element holds the best value of one
		/// column: descending for runs, home runs, steals and average, ascending for runs allowed
		/// and ERA. w and l are read before any sort, from the first team as given. The list must
		/// be non-empty because index 0 is read. Example: runs 40, 55, 48 sort to 55, 48, 40, so r
		/// becomes 55.
		/// </summary>
		private void ListMaxValue(StandingData data)
		{
			List<SingleLeagueTeamStats> listMaxTeamValue = new List<SingleLeagueTeamStats>();
				
			listMaxTeamValue = data.CopyTeamStats();
			maxTeamInfoValue.w = listMaxTeamValue[0].w;
			maxTeamInfoValue.l = listMaxTeamValue[0].l;
			listMaxTeamValue.Sort(delegate(SingleLeagueTeamStats x, SingleLeagueTeamStats y) 
			{
				return y.r.CompareTo(x.r);
			});
			maxTeamInfoValue.r = listMaxTeamValue[0].r;
			listMaxTeamValue.Sort(delegate(SingleLeagueTeamStats x, SingleLeagueTeamStats y) 
			{
				return x.ra.CompareTo(y.ra);
			});
			maxTeamInfoValue.ra = listMaxTeamValue[0].ra;
			listMaxTeamValue.Sort(delegate(SingleLeagueTeamStats x, SingleLeagueTeamStats y) 
			{
				return y.hr.CompareTo(x.hr);
			});
			maxTeamInfoValue.hr = listMaxTeamValue[0].hr;
			listMaxTeamValue.Sort(delegate(SingleLeagueTeamStats x, SingleLeagueTeamStats y) 
			{
				return y.sb.CompareTo(x.sb);
			});
			maxTeamInfoValue.sb = listMaxTeamValue[0].sb;
			listMaxTeamValue.Sort(delegate(SingleLeagueTeamStats x, SingleLeagueTeamStats y) 
			{
				return y.ba.CompareTo(x.ba);
			});
			maxTeamInfoValue.ba = listMaxTeamValue[0].ba;
			listMaxTeamValue.Sort(delegate(SingleLeagueTeamStats x, SingleLeagueTeamStats y) 
			{
				return x.era.CompareTo(y.era);
			});
			maxTeamInfoValue.era = listMaxTeamValue[0].era;		
		}

		#region Draw Scroll View
		
		private void DrawTeamRecord(GameObject go, object value)
		{
			SingleLeagueTeamStats data = value as SingleLeagueTeamStats;

            // Total scheduled rounds, used below to judge how late the season is.
            int regularGameRounds = scheduleData.totalRound;

			go.Find<UILabel>("Ranking/Label").text = data.rank.ToString();
			go.Find<UILabel>("Team/Label").text = data.teamName;

			// Marks the row of the signed-in user's team.
			bool resultFlag = CommonData.user.id == data.teamId ? true : false;
			
			go.Find("On").SetActive(resultFlag);
			
			// Rows are striped by the parity of the character code of the last character in the
			// row's name. For digits this matches the digit, so a name ending in '3' (code 51)
			// gets table_blue_3 and one ending in '4' gets table_blue_2.
			foreach (Transform trans in go.transform)
			{
				if (trans.name != "On")
					trans.GetComponent<UISprite>().spriteName = go.name[go.name.Length-1] % 2 != 0 ? "table_blue_3" : "table_blue_2";
			}
			
			// Page 1 shows games, wins, losses, draws, win rate and games behind. Any other page
			// shows run and pitching totals, with each column's best highlighted.
			if (Find("Team/Page1").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = data.g.ToString();
				go.Find<UILabel>("Data2/Label").text = data.w.ToString();
				go.Find<UILabel>("Data3/Label").text = data.l.ToString();
				go.Find<UILabel>("Data4/Label").text = data.d.ToString();
				// The .##0 format prints a rate without a leading zero, so 0.5 becomes .500.
				go.Find<UILabel>("Data5/Label").text = String.Format("{0:.##0}", data.wr);
				
				// Only the first-place row can replace games behind with the magic number.
				if (data.rank == 1)
				{
					go.Find<UILabel>("Data6/Label").text = string.Format("{0:F1}", Math.Round(data.gb, 1));
                    if (scheduleData.regularGames != null)
                    {
                        // Applies only in the last fifth of the season. With 30 rounds and 25
                        // ended games, 5 remaining is at most 6.0, so the magic number is shown; a
                        // value of zero or less shows the localized winner text instead.
                        if (regularGameRounds - scheduleData.regularGames.FindAll(p => p.isEndedGame == true).Count <= regularGameRounds / 5.0)
                        {
                            go.Find<UILabel>("Data6/Label").text = string.Format("M {0:F1}", magicNumber);

                            if (magicNumber <= 0)
                                go.Find<UILabel>("Data6/Label").text = string.Format(Localization.Get("common_winner"));
                        }
                    }
				}
				else
				{
                    go.Find<UILabel>("Data6/Label").text = string.Format("{0:F1}", Math.Round(data.gb, 1));
				}
				
				// Page 1 sets all six labels to white.
				for (int i = 0; i < teamDataCount; i++)
					go.Find<UILabel>("Data{0}/Label", i+1).color = new Color32(255, 255, 255, 255);
			}
			else
			{
				go.Find<UILabel>("Data1/Label").text = data.r.ToString();
				go.Find<UILabel>("Data2/Label").text = data.ra.ToString();
				go.Find<UILabel>("Data3/Label").text = data.hr.ToString();
				go.Find<UILabel>("Data4/Label").text = data.sb.ToString();
				go.Find<UILabel>("Data5/Label").text = String.Format("{0:.##0}", data.ba);
				go.Find<UILabel>("Data6/Label").text = string.Format("{0:F2}", data.era);
				
				// Every team that matches a column's best gets that label tinted, so ties all
				// highlight; for runs allowed and ERA the lowest value counts as best.
				if (data.r >= maxTeamInfoValue.r)
					go.Find<UILabel>("Data1/Label").color = new Color32(255, 64, 64, 255);
				if (data.ra <= maxTeamInfoValue.ra)
					go.Find<UILabel>("Data2/Label").color = new Color32(255, 64, 64, 255);
				if (data.hr >= maxTeamInfoValue.hr)
					go.Find<UILabel>("Data3/Label").color = new Color32(255, 64, 64, 255);
				if (data.sb >= maxTeamInfoValue.sb)
					go.Find<UILabel>("Data4/Label").color = new Color32(255, 64, 64, 255);
				if (data.ba >= maxTeamInfoValue.ba)
					go.Find<UILabel>("Data5/Label").color = new Color32(255, 64, 64, 255);
				if (data.era <= maxTeamInfoValue.era)
					go.Find<UILabel>("Data6/Label").color = new Color32(255, 64, 64, 255);
			}
		}
		
		private void DrawBatterRecord(GameObject go, object value)
		{
			SingleLeaguePlayerStats batterStats = value as SingleLeaguePlayerStats;

			go.Find<UILabel>("Ranking/Label").text = batterStats.rank.ToString();
			// Every teamId must have an entry in gameTeams, since the matched entry's team is
			// dereferenced directly.
			go.Find<UILabel>("Team/TeamName").text = scheduleData.gameTeams.Find(p=>p.team.userId == batterStats.teamId).team.name;

            PlayerOrigin data = CommonData.FindPlayerOrigin(batterStats.playerOriginId);

			bool resultFlag = CommonData.user.id == batterStats.teamId ? true : false;

			go.Find("On").SetActive(resultFlag);
			go.Find<UILabel>("Team/PlayerName").text = data.DisplayName;
		
			foreach (Transform trans in go.transform)
			{
				if (trans.name != "On")
					trans.GetComponent<UISprite>().spriteName = go.name[go.name.Length-1] % 2 != 0 ? "table_blue_3" : "table_blue_2";
			}
			
			// The four pages map the same five labels to different batting fields. Steals come
			// from rs, errors from fs and everything else from bs.
			if (Find("Batter/Page1").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = string.Format("{0:.##0}", batterStats.bs.ba);
				go.Find<UILabel>("Data2/Label").text = batterStats.g.ToString();
				go.Find<UILabel>("Data3/Label").text = batterStats.bs.pa.ToString();
				go.Find<UILabel>("Data4/Label").text = batterStats.bs.ab.ToString();
				go.Find<UILabel>("Data5/Label").text = batterStats.bs.h.ToString();
			}
			
			if (Find("Batter/Page2").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = batterStats.bs.h2.ToString();
				go.Find<UILabel>("Data2/Label").text = batterStats.bs.h3.ToString();
				go.Find<UILabel>("Data3/Label").text = batterStats.bs.hr.ToString();
				go.Find<UILabel>("Data4/Label").text = batterStats.bs.r.ToString();
				go.Find<UILabel>("Data5/Label").text = batterStats.bs.rbi.ToString();
			}
			
			if (Find("Batter/Page3").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = batterStats.bs.so.ToString();
				go.Find<UILabel>("Data2/Label").text = batterStats.bs.bb.ToString();
				go.Find<UILabel>("Data3/Label").text = batterStats.bs.hbp.ToString();
                go.Find<UILabel>("Data4/Label").text = batterStats.bs.sh.ToString();
				go.Find<UILabel>("Data5/Label").text = batterStats.rs.sb.ToString();
			}
		
			if (Find("Batter/Page4").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = string.Format("{0:.##0}", batterStats.bs.obp);
				go.Find<UILabel>("Data2/Label").text = string.Format("{0:.##0}", batterStats.bs.slg);
				go.Find<UILabel>("Data3/Label").text = string.Format("{0:.##0}", batterStats.bs.basp);
				go.Find<UILabel>("Data4/Label").text = batterStats.bs.gdp.ToString();
				go.Find<UILabel>("Data5/Label").text = batterStats.fs.e.ToString();
			}
		}		
		
		private void DrawPitcherRecord(GameObject go, object value)
		{
			SingleLeaguePlayerStats pitcherStats = value as SingleLeaguePlayerStats;
			
			go.Find<UILabel>("Ranking/Label").text = pitcherStats.rank.ToString();
			go.Find<UILabel>("Team/TeamName").text = scheduleData.gameTeams.Find(p=>p.team.userId == pitcherStats.teamId).team.name;
		
            PlayerOrigin data = CommonData.FindPlayerOrigin(pitcherStats.playerOriginId);		

			bool resultFlag = CommonData.user.id == pitcherStats.teamId ? true : false;
			
			go.Find("On").SetActive(resultFlag);
			go.Find<UILabel>("Team/PlayerName").text = data.DisplayName;
				
			// Pitcher rows use the same name-parity striping with the red sprites.
			foreach (Transform trans in go.transform)
			{
				if (trans.name != "On")
					trans.GetComponent<UISprite>().spriteName = go.name[go.name.Length-1] % 2 != 0 ? "table_red_3" : "table_red_2";
			}
			
			if (Find("Pitcher/Page1").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = string.Format("{0:F2}", pitcherStats.ps.era);
				go.Find<UILabel>("Data2/Label").text = pitcherStats.g.ToString();
				go.Find<UILabel>("Data3/Label").text = pitcherStats.ps.w.ToString();
				go.Find<UILabel>("Data4/Label").text = pitcherStats.ps.l.ToString();
				go.Find<UILabel>("Data5/Label").text = string.Format("{0:.##0}", pitcherStats.ps.wr);
			}
			
			if (Find("Pitcher/Page2").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = pitcherStats.ps.hld.ToString();
				go.Find<UILabel>("Data2/Label").text = pitcherStats.ps.hldp.ToString();
				go.Find<UILabel>("Data3/Label").text = pitcherStats.ps.sv.ToString();
				go.Find<UILabel>("Data4/Label").text = pitcherStats.ps.cg.ToString();
				go.Find<UILabel>("Data5/Label").text = pitcherStats.ps.sho.ToString();
			}
		
			if (Find("Pitcher/Page3").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = pitcherStats.ps.wwowh.ToString();
				// Innings carry thirds as a tenths digit, so 5.2 means five and two thirds. 5.2
				// minus 5 is about 0.2; divided by 0.1 and rounded, that gives 2, printed as 5
				// with 2/3 on the next line. Whole values print alone.
				if (pitcherStats.ps.ip - (int)pitcherStats.ps.ip > 0.0)
				{
					go.Find<UILabel>("Data2/Label").text = string.Format("{0}\n{1}/3", (int)pitcherStats.ps.ip, (int)Math.Round((pitcherStats.ps.ip - (int)pitcherStats.ps.ip) / 0.1));
				}
				else
				{
					go.Find<UILabel>("Data2/Label").text = string.Format("{0}", (int)pitcherStats.ps.ip);
				}
				go.Find<UILabel>("Data3/Label").text = pitcherStats.ps.h.ToString();
				go.Find<UILabel>("Data4/Label").text = pitcherStats.ps.hr.ToString();
				go.Find<UILabel>("Data5/Label").text = pitcherStats.ps.k.ToString();
			}
			
			if (Find("Pitcher/Page4").activeSelf)
			{
				go.Find<UILabel>("Data1/Label").text = pitcherStats.ps.bb.ToString();
				go.Find<UILabel>("Data2/Label").text = pitcherStats.ps.hb.ToString();
				go.Find<UILabel>("Data3/Label").text = pitcherStats.ps.wp.ToString();
				go.Find<UILabel>("Data4/Label").text = pitcherStats.ps.r.ToString();
				go.Find<UILabel>("Data5/Label").text = pitcherStats.ps.er.ToString();
			}
		}	
		#endregion	

		#region Event - OnClick
		/// <summary>
		/// Team rows hold SingleLeagueTeamStats and player rows SingleLeaguePlayerStats; both carry
		/// the teamId that opens the team popup.
		/// </summary>
		private void OnClickTeamInfo(DataHolder dataHolder)
		{
			if (dataHolder.Data is SingleLeagueTeamStats)
			{
				SingleLeagueTeamStats data = dataHolder.Data as SingleLeagueTeamStats;
				LeagueTeamInfoPopup.OpenSingleLeagueTeam(data.teamId);
			}
			else
			{
				SingleLeaguePlayerStats data = dataHolder.Data as SingleLeaguePlayerStats;
				LeagueTeamInfoPopup.OpenSingleLeagueTeam(data.teamId);
			}
		}

		private void OnClickBatterRecord(PlayerStatType clickBatterStatType)
		{
			SortStandingData(clickBatterStatType, PositionGroup.BATTER);
		}
		
		private void OnClickPitcherRecord(PlayerStatType clickBatterStatType)
		{
			SortStandingData(clickBatterStatType, PositionGroup.PITCHER);
		}
		
		/// <summary>
		/// The first parameter is a tab root path, not a team. Pages are children whose name
		/// contains Page, and the active page's number comes from its name, so Page3 gives 3. Back
		/// and Next hide that page and show its neighbour without a range check; the button states
		/// set below keep the ends from being passed. The Frame children named PageN then show
		/// page_on for the active number.
		/// </summary>
		private void SetPage(string teamName, string pageName = null)
		{
			int totalPage = 0;
			int activePage = 0;
			foreach (Transform trans in Find<Transform>(teamName))
			{
				if (trans.name.Contains("Page"))
				{
					if (trans.gameObject.activeSelf)
						activePage = int.Parse(trans.name.Replace("Page", string.Empty));
					totalPage++;
				}
			}
				
			if (pageName != null)
			{
				if (pageName == "Back")
				{
					Find("{0}/Page{1}", teamName, activePage).SetActive(false);
					Find("{0}/Page{1}", teamName, activePage-1).SetActive(true);
					activePage--;
				}

				if (pageName == "Next")
				{
					Find("{0}/Page{1}", teamName, activePage).SetActive(false);
					Find("{0}/Page{1}", teamName, activePage+1).SetActive(true);
					activePage++;
				}	
			}
				
			// With four pages, page 1 disables Back, page 4 disables Next, and pages 2 and 3
			// enable both.
			if (activePage == 1)
			{
				Find<UIButton>("{0}/Frame/Back", teamName).isEnabled = false;
				Find<UIButton>("{0}/Frame/Next", teamName).isEnabled = true;
			}
			else if (activePage == totalPage)
			{
				Find<UIButton>("{0}/Frame/Back", teamName).isEnabled = true;
				Find<UIButton>("{0}/Frame/Next", teamName).isEnabled = false;
			}
			else
			{
				Find<UIButton>("{0}/Frame/Back", teamName).isEnabled = true;
				Find<UIButton>("{0}/Frame/Next", teamName).isEnabled = true;
			}
				
			foreach (Transform trans in Find<Transform>("{0}/Frame", teamName))
			{
				if (trans.name.Contains("Page"))
					trans.GetComponent<UISprite>().spriteName = int.Parse(trans.name.Replace("Page", string.Empty)) == activePage?"page_on":"page_off";
			}
		}
	
		#endregion
			
		private void OnClickTeamTab(string pageName = null)
		{
			SetPage("Team", pageName);
			// Team rows always keep the standings order; only the columns change from page to
			// page.
			Find<DataHolder>("Team/Record/Scroll/Data").Data = standingData.teamStats;
		}
		
		/// <summary>
		/// SetPage runs first so the header relabelling and row drawing see the new active page.
		/// Only a cached list can be bound here; callers pass BA or the stored current stat, which
		/// is set only once its list is cached.
		/// </summary>
		private void OnClickBatterTab(PlayerStatType playerStatType, string pageName = null)
		{
			SetPage("Batter", pageName);

			Transform page = Find<Transform>("Batter");
			// page ends as the last active Page child; if none is active it stays on the Batter
			// root.
			foreach (Transform trans in page)
			{
				if (trans.name.Contains("Page") && trans.gameObject.activeSelf)
					page = trans;
			}
			
			GameObject pageObject = page.gameObject;
			
			foreach (Transform trans in page)
			{
				if (trans.name != "On")
				{
					// Every header child except On must parse as a PlayerStatType. Sortable
					// headers are wrapped in NGUI's [u] and [/u] underline markup; B_G, PA and AB
					// stay plain to match the headers that got no click handler.
					string localize = PlayerStatTypeUtils.GetLocalization((PlayerStatType)Enum.Parse(typeof(PlayerStatType), trans.name));
					if (trans.name == "B_G" || trans.name == "PA" || trans.name == "AB")
					{
						Find<UILabel>(pageObject, "{0}/Label", trans.name).text = string.Format(Localization.Get(localize));
					}
					else
					{
						Find<UILabel>(pageObject, "{0}/Label", trans.name).text = string.Format("[u]" + Localization.Get(localize) + "[/u]");
					}
				}
			}

			Find<DataHolder>("Batter/Record/Scroll/Data").Data = sortStandData[playerStatType];
		}
			
		/// <summary>
		/// Works like the batter tab, with P_G and L as the plain headers.
		/// </summary>
		private void OnClickPitcherTab(PlayerStatType playerStatType, string pageName = null)
		{
			SetPage("Pitcher", pageName);	
			Transform page = Find<Transform>("Pitcher");
			foreach (Transform trans in page)
			{
				if (trans.name.Contains("Page") && trans.gameObject.activeSelf)
					page = trans;
			}
			
			GameObject pageObject = page.gameObject;
			
			foreach(Transform trans in page)
			{
				if (trans.name != "On")
				{
					string localize = PlayerStatTypeUtils.GetLocalization((PlayerStatType)Enum.Parse(typeof(PlayerStatType), trans.name));
					if (trans.name == "P_G" || trans.name == "L")
					{
						Find<UILabel>(pageObject, "{0}/Label", trans.name).text = string.Format(Localization.Get(localize));
					}
					else
					{
						Find<UILabel>(pageObject, "{0}/Label", trans.name).text = string.Format("[u]" + Localization.Get(localize) + "[/u]");
					}
				}
			}
			
			Find<DataHolder>("Pitcher/Record/Scroll/Data").Data = sortStandData[playerStatType];
		}
			
		/// <summary>
		/// A cached list is bound at once and becomes the current stat. Otherwise a coroutine
		/// fetches it, and the current stat changes only when that list arrives, so Back and Next
		/// keep the old order meanwhile.
		/// </summary>
		public void SortStandingData(PlayerStatType playerStatType, PositionGroup positionGroup)
		{
			if (!sortStandData.ContainsKey(playerStatType))
			{
				StartCoroutine(GetSingleStandings(playerStatType, positionGroup));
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
		
		/// <summary>
		/// Teams keep the standings order. Each gets games behind against the stored w and l, a
		/// name from the schedule and a rank. Example: with a 10-4 leader, an 8-6 team gets
		/// ((10-8)+(6-4))/2 = 2.0.
		/// </summary>
		private void SetTeamRanking()
		{
			int ranking = 1;
			bool rankCheck = true;
			int regularGameRounds = scheduleData.totalRound;
            SingleLeagueTeamStats firstTeam = new SingleLeagueTeamStats();
            SingleLeagueTeamStats marginChangeTeam = new SingleLeagueTeamStats();

			for (int i = 0; i < standingData.teamStats.Count; i++)
			{
				double value = ((maxTeamInfoValue.w - standingData.teamStats[i].w) + (standingData.teamStats[i].l - maxTeamInfoValue.l)) / 2.0;
				standingData.teamStats[i].gb = value;

                standingData.teamStats[i].teamName = scheduleData.gameTeams.Find(p => p.team.userId == standingData.teamStats[i].teamId).team.name;
				
				// The rank changes only when the win rate differs from the team above, so ties
				// share a rank: rates .700, .700, .600 rank 1, 1, 3. Equals compares the boxed
				// values, so equal numbers count as ties.
				if (i != 0 && !Equals(standingData.teamStats[i].wr, standingData.teamStats[i-1].wr))
				{
					ranking = i + 1;

					if (!Equals(standingData.teamStats[i].gb, standingData.teamStats[i-1].gb))
					{
						ranking = i + 1;
						// The first team whose win rate and games behind both differ from the team
						// above is kept for the magic number; if no such team exists it stays a
						// new default object.
						if (rankCheck)
						{
					        marginChangeTeam = standingData.teamStats[i];
							rankCheck = false;
						}
					}
				}
				standingData.teamStats[i].rank = ranking;
			}
            // The magic number uses total rounds, that team's losses and draws, and the
            // first-place team's wins and draws, rounded to one decimal.
            firstTeam = standingData.teamStats.Find(p => p.rank == 1);
            magicNumber = Math.Round(((regularGameRounds - marginChangeTeam.l - marginChangeTeam.d) * (regularGameRounds - firstTeam.d) / (regularGameRounds - firstTeam.d)) - firstTeam.w + 0.5, 1);
		}
		
		/// <summary>
		/// The list must already be sorted by the stat, since only neighbours are compared; ties
		/// share a rank and the next distinct value takes its position, so 30, 30, 25 give 1, 1, 3.
		/// The compared field is found by reflection under the name GetFieldName returns and must
		/// be a public instance field of the object searched.
		/// </summary>
		private void SetPlayerBatterRanking(PlayerStatType playerStatType)
		{
			int ranking = 1;

			string fieldName = PlayerStatTypeUtils.GetFieldName(playerStatType);
			
			for (int i = 0; i < sortStandData[playerStatType].Count; i++)
			{
				// Steals live in rs and errors in fs; the final branch reads bs.
				if (playerStatType == PlayerStatType.SB)
				{
                    var p = sortStandData[playerStatType][i].rs.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);

					if (i != 0 && !Equals(p.GetValue(sortStandData[playerStatType][i].rs), p.GetValue(sortStandData[playerStatType][i-1].rs)))
						ranking = i + 1;
				}
				else if (playerStatType == PlayerStatType.E)
				{
                    var p = sortStandData[playerStatType][i].fs.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
					
					if (i != 0 && !Equals(p.GetValue(sortStandData[playerStatType][i].fs), p.GetValue(sortStandData[playerStatType][i-1].fs)))
						ranking = i + 1;
				}
				else if (playerStatType == PlayerStatType.BA)
				{
					// A batting-average tie needs equal average, plate appearances and games; any
					// difference starts a new rank.
					if (i != 0 && (!Equals(sortStandData[playerStatType][i].bs.ba, sortStandData[playerStatType][i-1].bs.ba) || 
                        !Equals(sortStandData[playerStatType][i].bs.pa, sortStandData[playerStatType][i-1].bs.pa) || 
                        !Equals(sortStandData[playerStatType][i].g, sortStandData[playerStatType][i-1].g)))
						ranking = i + 1;
				}
				else
				{
                    var p = sortStandData[playerStatType][i].bs.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);

					if (i != 0 && !Equals(p.GetValue(sortStandData[playerStatType][i].bs), p.GetValue(sortStandData[playerStatType][i-1].bs)))
						ranking = i + 1;
				}
				
				sortStandData[playerStatType][i].rank = ranking;
			}
		}
		
		/// <summary>
		/// Applies the same neighbour ranking to pitcher lists, reading the named field from ps.
		/// </summary>
		private void SetPlayerPitcherRanking(PlayerStatType playerStatType)
		{
			int ranking = 1;
			string fieldName = PlayerStatTypeUtils.GetFieldName(playerStatType);
			
			for (int i = 0; i < sortStandData[playerStatType].Count; i++)
			{
				if (playerStatType == PlayerStatType.ERA)
				{
					// An ERA tie needs equal games, innings and ERA.
					if (i != 0 && (!Equals(sortStandData[playerStatType][i].g, sortStandData[playerStatType][i-1].g) 
                        || !Equals(sortStandData[playerStatType][i].ps.ip, sortStandData[playerStatType][i-1].ps.ip) 
                        || !Equals(sortStandData[playerStatType][i].ps.era, sortStandData[playerStatType][i-1].ps.era)))
						ranking = i + 1;
				}
				else
				{
                    var p = sortStandData[playerStatType][i].ps.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);

					if (i != 0 && !Equals(p.GetValue(sortStandData[playerStatType][i].ps), p.GetValue(sortStandData[playerStatType][i-1].ps)))
						ranking = i + 1;
				}		
				sortStandData[playerStatType][i].rank = ranking;
			}
		}		
		#region Web Request
		
		/// <summary>
		/// True when the server's reply asks for the request to be sent again.
		/// </summary>
		bool enableRequestRetry<T>(APIResponse<T> response)
		{
			return response.retry;
		}
		
		/// <summary>
		/// The URL is built from the user's league id and the stat's numeric value. A reply with
		/// retry set restarts the same request in a nested coroutine and waits for it. A failed
		/// reply shows its code and message, an HTTP failure goes to HandleHttpError, and a good
		/// reply is cached, ranked and bound as the new current stat.
		/// </summary>
		IEnumerator GetSingleStandings(PlayerStatType playerStatType, PositionGroup positionGroup)        
		{
			using (HttpRequest req = HttpApi.Request("GET", string.Format(HttpUrl.SINGLE_LEAGUE_STANDING, CommonData.singleLeagueInfo.userLeagueId, (int)playerStatType)))
			{
				Loading = true;
				yield return req.Send();
				
				if (req.IsSucceeded)
				{
					APIResponse<List<SingleLeaguePlayerStats>> response = APIResponseParser.ParseList<SingleLeaguePlayerStats>(req.ResponseText);
					
					if (enableRequestRetry(response)) {
						yield return StartCoroutine(GetSingleStandings(playerStatType, positionGroup));
					} else {
						if (!response.success) {
							Loading = false;
							HRBall.Common.HRBallUIManager.OpenApiErrorMessage(new ErrorResult { code = response.code, message = response.msg });

						} else {
							sortStandData.Add(playerStatType, response.result);
						
							// Ranks are computed here for the fetched stat order of either group.
							if (positionGroup == PositionGroup.BATTER)
								SetPlayerBatterRanking(playerStatType);
							else
								SetPlayerPitcherRanking(playerStatType);		
						
							// This is the same binding as the cached branch of SortStandingData.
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
					
				} else {
					HRBall.Common.HRBallUIManager.HandleHttpError(req);
				}
			}
			
			// Loading is cleared after the request is disposed, whichever branch ran.
			Loading = false;
		}
		
		IEnumerator GetPlayerDetailInfo(long userId, long playerId)
		{
			using (HttpRequest req = HttpApi.Call("TeamInfoPlayerDetail", "userId", userId, "playerId", playerId))
			{
				Loading = true;
				yield return req.Send();
				
				if (req.IsSucceeded) {
					UIManager.Instance.Popup<PlayerBigCardPopup>().Open(req.DictPrm<Player>("playerDetail"));
				} else {
					HRBall.Common.HRBallUIManager.HandleHttpError(req);
				}
			}
			
			Loading = false;
		}
		
		IEnumerator GetAiPlayer(long aiTeamId, long playerId)
		{
			using (HttpRequest req = HttpApi.Call("GameFreeleagueMatchScheduleAiPlayers", "aiTeamId", aiTeamId, "playerId", playerId))
			{
				Loading = true;
				yield return req.Send();
				
				if (req.IsSucceeded) {
					UIManager.Instance.Popup<PlayerBigCardPopup>().Open(req.DictPrm<PlayerOrigin>("aiPlayerStats"));
				} else {
					HRBall.Common.HRBallUIManager.HandleHttpError(req);
				}
			}
			
			Loading = false;
		}		
		#endregion		
	}
}
