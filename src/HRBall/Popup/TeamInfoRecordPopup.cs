/*
 * Shows a team's single-league season records: for each difficulty and for each batting and
 * pitching stat, it fills a slot with the ranked player and a formatted value. The static Open
 * overloads fetch a SingleLeagueSeasonRanking for a team id and hand it to the instance Open. That
 * Open keeps the ranking and regroups its EASY, NORMAL and HARD lists into a dictionary.
 * OnFirstShow wires the difficulty tabs, the nested Batter/Pitcher tabs, the click sounds and the
 * detail buttons. OnShow resets the tabs and redraws every slot through DrawRecord, and each
 * detail button starts a coroutine with the stored ranking's current season.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
	public partial class TeamInfoRecordPopup : NGUIPopup
	{
		/// <summary>
		/// Inner tab set under each difficulty node; its value names also form the middle segment
		/// of the DetailBtn paths built in OnFirstShow, e.g. "EASY/Batter/BA/DetailBtn".
		/// </summary>
		public enum PositionTabs
		{
			Batter,
			Pitcher
		}

		/// <summary>
		/// Response kept from the last Open; OnClickDetailBtn reads its currentSeason.
		/// </summary>
		private SingleLeagueSeasonRanking seasonRanking;

		/// <summary>
		/// Ranked players per difficulty, rebuilt on every Open; DrawRecord searches the list for
		/// one difficulty by stat field.
		/// </summary>
		private Dictionary<SingleLeagueDifficultyEnum, List<SingleLeagueRankedPlayer>> ListSingleLeagueRankedPlayer;

		/// <summary>
		/// Shows the signed-in user's records by passing CommonData.user.id as the team id.
		/// </summary>
		public static void Open()
		{
			TeamInfoRecordPopup.Open(CommonData.user.id);
		}

		/// <summary>
		/// The popup is opened from the response callback, so it is shown only after the ranking
		/// data for teamId has arrived.
		/// </summary>
		public static void Open(long teamId)
		{
			UIManager.Instance.WaitForResponse<SingleLeagueSeasonRanking>(HttpApi.GetSingleLeagueRankingUser(teamId), delegate(SingleLeagueSeasonRanking res)
			{
				UIManager.Instance.Popup<TeamInfoRecordPopup>().Open(res);
			});
		}

		/// <summary>
		/// OnShow draws from this dictionary, so it is filled before the popup is shown. A fresh
		/// dictionary on each call keeps Add from hitting a duplicate key when the popup is
		/// reopened.
		/// </summary>
		public PopupState Open(SingleLeagueSeasonRanking seasonRanking)
		{
			this.seasonRanking = seasonRanking;
			this.ListSingleLeagueRankedPlayer = new Dictionary<SingleLeagueDifficultyEnum, List<SingleLeagueRankedPlayer>>();
			this.ListSingleLeagueRankedPlayer.Add(SingleLeagueDifficultyEnum.EASY, seasonRanking.EASY);
			this.ListSingleLeagueRankedPlayer.Add(SingleLeagueDifficultyEnum.NORMAL, seasonRanking.NORMAL);
			this.ListSingleLeagueRankedPlayer.Add(SingleLeagueDifficultyEnum.HARD, seasonRanking.HARD);
			return base.ShowPopup();
		}

		protected override void OnFirstShow()
		{
			// Difficulty tabs sit on the popup root, and each difficulty node holds its own
			// Batter/Pitcher tabs, so the nested setup runs once per node.
			LayerUtils.SetupTabs<SingleLeagueDifficultyEnum>((UILayer)this, null);
			LayerUtils.SetupTabs<TeamInfoRecordPopup.PositionTabs>(base.Find("EASY"), null);
			LayerUtils.SetupTabs<TeamInfoRecordPopup.PositionTabs>(base.Find("NORMAL"), null);
			LayerUtils.SetupTabs<TeamInfoRecordPopup.PositionTabs>(base.Find("HARD"), null);
			// These nine tab-button handlers only play a click sound.
			EventDelegate.Add(Find<UIButton>("TabButtons/EASY").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("TabButtons/NORMAL").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("TabButtons/HARD").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("EASY/TabButtons/Batter").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("EASY/TabButtons/Pitcher").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("NORMAL/TabButtons/Batter").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("NORMAL/TabButtons/Pitcher").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("HARD/TabButtons/Batter").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("HARD/TabButtons/Pitcher").onClick, delegate
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			// Wires twelve detail buttons per difficulty: six under Batter (BA, HR, RBI, H, SB,
			// OBP) and six under Pitcher (ERA, W, WR, SV, HLDP, SO), the same stats OnShow draws.
			foreach (SingleLeagueDifficultyEnum singleLeagueDifficultyEnum in Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
			{
				// Copy of the loop value, so each closure below captures its own difficulty rather
				// than a shared loop variable.
				SingleLeagueDifficultyEnum tab = singleLeagueDifficultyEnum;
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Batter,
					PlayerStatType.BA
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.BA);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Batter,
					PlayerStatType.HR
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.HR);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Batter,
					PlayerStatType.RBI
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.RBI);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Batter,
					PlayerStatType.H
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.H);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Batter,
					PlayerStatType.SB
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.SB);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Batter,
					PlayerStatType.OBP
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.OBP);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Pitcher,
					PlayerStatType.ERA
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.ERA);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Pitcher,
					PlayerStatType.W
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.W);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Pitcher,
					PlayerStatType.WR
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.WR);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Pitcher,
					PlayerStatType.SV
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.SV);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Pitcher,
					PlayerStatType.HLDP
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.HLDP);
				});
				EventDelegate.Add(Find<UIButton>("{0}/{1}/{2}/DetailBtn", new object[]
				{
					tab,
					TeamInfoRecordPopup.PositionTabs.Pitcher,
					PlayerStatType.SO
				}).onClick, delegate
				{
					this.OnClickDetailBtn(tab, PlayerStatType.SO);
				});
			}
		}

		/// <summary>
		/// Runs on each show: the difficulty tab returns to EASY and every difficulty's position
		/// tab returns to Batter. Then all twelve stats of each difficulty are redrawn from the
		/// current data.
		/// </summary>
		protected override void OnShow()
		{
			LayerUtils.SelectTab<SingleLeagueDifficultyEnum>((UILayer)this, SingleLeagueDifficultyEnum.EASY);
			LayerUtils.SelectTab<TeamInfoRecordPopup.PositionTabs>(base.Find("EASY"), TeamInfoRecordPopup.PositionTabs.Batter);
			LayerUtils.SelectTab<TeamInfoRecordPopup.PositionTabs>(base.Find("NORMAL"), TeamInfoRecordPopup.PositionTabs.Batter);
			LayerUtils.SelectTab<TeamInfoRecordPopup.PositionTabs>(base.Find("HARD"), TeamInfoRecordPopup.PositionTabs.Batter);
			foreach (SingleLeagueDifficultyEnum singleLeagueDifficultyEnum in Enum.GetValues(typeof(SingleLeagueDifficultyEnum)))
			{
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.BA);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.HR);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.RBI);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.H);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.SB);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.OBP);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.ERA);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.W);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.WR);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.SV);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.HLDP);
				this.DrawRecord(singleLeagueDifficultyEnum, PlayerStatType.SO);
			}
		}

		/// <summary>
		/// The GetSingleLeagueRankingUserStatType coroutine receives the season from the stored
		/// ranking, plus the clicked difficulty and stat.
		/// </summary>
		private void OnClickDetailBtn(SingleLeagueDifficultyEnum tabs, PlayerStatType playerStatType)
		{
			base.StartCoroutine(this.GetSingleLeagueRankingUserStatType(this.seasonRanking.currentSeason, tabs, playerStatType));
		}

		/// <summary>
		/// Fills one stat slot. Nodes are addressed as difficulty/position group/stat, and the
		/// middle segment comes from PlayerStatTypeUtils.GetPositionGroupString.
		/// </summary>
		private void DrawRecord(SingleLeagueDifficultyEnum tabs, PlayerStatType playerStatType)
		{
			SingleLeagueRankedPlayer singleLeagueRankedPlayer = null;
			if (this.ListSingleLeagueRankedPlayer != null)
			{
				// Takes the first ranked player whose field equals the stat; with no match the
				// value stays null and the slot is cleared below.
				singleLeagueRankedPlayer = this.ListSingleLeagueRankedPlayer[tabs].Find((SingleLeagueRankedPlayer p) => p.field == playerStatType);
			}
			if (singleLeagueRankedPlayer != null)
			{
				// Prefers the player object the user holds; otherwise the slot shows the base
				// player data looked up by playerOriginId.
				if (CommonData.FindPlayer(singleLeagueRankedPlayer.playerId) != null)
				{
					this.Find<DataHolder>("{0}/{1}/{2}/Slot", new object[]
					{
						tabs,
						PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
						playerStatType
					}).Data = CommonData.FindPlayer(singleLeagueRankedPlayer.playerId);
				}
				else
				{
					this.Find<DataHolder>("{0}/{1}/{2}/Slot", new object[]
					{
						tabs,
						PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
						playerStatType
					}).Data = CommonData.FindPlayerOrigin(singleLeagueRankedPlayer.playerOriginId);
				}
				// Rate stats use three decimals with no leading integer zero, e.g. 0.3254 shows
				// ".325".
				if (playerStatType == PlayerStatType.BA || playerStatType == PlayerStatType.WR || playerStatType == PlayerStatType.OBP)
				{
					this.Find<UILabel>("{0}/{1}/{2}/Value", new object[]
					{
						tabs,
						PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
						playerStatType
					}).text = string.Format("{0:.##0}", singleLeagueRankedPlayer.value);
				}
				else if (playerStatType == PlayerStatType.ERA)
				{
					// ERA uses two decimals: 3.456 shows "3.46".
					this.Find<UILabel>("{0}/{1}/{2}/Value", new object[]
					{
						tabs,
						PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
						playerStatType
					}).text = string.Format("{0:F2}", singleLeagueRankedPlayer.value);
				}
				else
				{
					// Counting stats are cast to int, which truncates: 12.9 shows "12".
					this.Find<UILabel>("{0}/{1}/{2}/Value", new object[]
					{
						tabs,
						PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
						playerStatType
					}).text = string.Format("{0}", (int)singleLeagueRankedPlayer.value);
				}
			}
			else
			{
				// With no ranked player, both the slot data and the value text are cleared, so
				// values drawn for an earlier team or season don't stay visible.
				this.Find<DataHolder>("{0}/{1}/{2}/Slot", new object[]
				{
					tabs,
					PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
					playerStatType
				}).Data = null;
				this.Find<UILabel>("{0}/{1}/{2}/Value", new object[]
				{
					tabs,
					PlayerStatTypeUtils.GetPositionGroupString(playerStatType),
					playerStatType
				}).text = string.Empty;
			}
		}
	}
}
