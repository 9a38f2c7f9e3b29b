/*
 * Shows a popup with one player's growth league result: experience gained, level before and after,
 * abilities with their league bonuses, active buffs, a lineup evaluation message and a batter or
 * pitcher stat table. The static Open fetches the growth player from the server and hands the
 * response to the instance Open. The instance Open stores it in a field and then calls DrawData.
 * DrawData fills the shared widgets, centers the score and level rows, then branches to DrawBatter
 * or DrawPitcher. Those two methods read the stored field rather than a parameter, so the field
 * must be set before DrawData runs.
 */
using System;
using Valvador.NGUI;
using Valvador.UI;
using HRBall;
using HRBall.View;
using System.Text.RegularExpressions;

namespace HRBall.Popup
{
	public class GrowthLeaguePlayerInfo : NGUIPopup
	{
		/// <summary>
		/// Set by the instance Open; DrawBatter and DrawPitcher read lineupOrder and playerStats
		/// from here.
		/// </summary>
		private DataModel.GrowthPlayer growthPlayer;
		/// <summary>
		/// Horizontal gap between neighbouring widgets in the Level row. It is used both when
		/// summing the row width and when placing the arrow sprite.
		/// </summary>
		private float spaceX = 10;
		/// <summary>
		/// Base positions captured once in OnFirstShow. Each draw offsets from these, so reopening
		/// the popup does not compound the centering shift.
		/// </summary>
		private UnityEngine.Vector3 scorePosition, valuePosition;
		
		/// <summary>
		/// Waits for the server reply, then opens the popup instance with the returned growth
		/// player.
		/// </summary>
		public static void Open()
		{
			UIManager.Instance.WaitForResponse(HttpApi.GetGrowthLeaguePlayer(), (DataModel.GrowthPlayer res) =>
			{
				UIManager.Instance.Popup<GrowthLeaguePlayerInfo>().Open(res);
			});
		}

		/// <summary>
		/// The field must be assigned before DrawData, because the batter and pitcher drawers read
		/// this.growthPlayer.
		/// </summary>
		public PopupState Open(DataModel.GrowthPlayer growthPlayer)
		{
			this.growthPlayer = growthPlayer;
			ShowLayer();
			
			DrawData(growthPlayer);

			return state;
		}
		
		protected override void OnFirstShow()
		{
			// 크기 조정을 위한 초기 위치 저장
			scorePosition = Find<UnityEngine.Transform>("Score").localPosition;
			valuePosition = Find<UnityEngine.Transform>("Value").localPosition;
		}

		/// <summary>
		/// Maps groups of lineup orders to one of five evaluation texts. For example, BATTER_4,
		/// START_1 and CL share one text. Any order not listed clears the label.
		/// </summary>
		private void EvaluationMessage(DataModel.LineupOrder lineupOrder)
		{
			switch (lineupOrder)
			{
			    case DataModel.LineupOrder.BATTER_8:
			    case DataModel.LineupOrder.START_5:
			    case DataModel.LineupOrder.RELIEF_3: Find<UILabel>("Text").text = Localization.Get("instructiveLeague_play_text36"); break;
			    case DataModel.LineupOrder.BATTER_6:
			    case DataModel.LineupOrder.START_4:
			    case DataModel.LineupOrder.RELIEF_2: Find<UILabel>("Text").text = Localization.Get("instructiveLeague_play_text35"); break;
			    case DataModel.LineupOrder.BATTER_2:
			    case DataModel.LineupOrder.START_3:
			    case DataModel.LineupOrder.RELIEF_1: Find<UILabel>("Text").text = Localization.Get("instructiveLeague_play_text34"); break;
			    case DataModel.LineupOrder.BATTER_3:
			    case DataModel.LineupOrder.START_2: Find<UILabel>("Text").text = Localization.Get("instructiveLeague_play_text33"); break;
			    case DataModel.LineupOrder.BATTER_4:
			    case DataModel.LineupOrder.START_1:
			    case DataModel.LineupOrder.CL: Find<UILabel>("Text").text = Localization.Get("instructiveLeague_play_text32"); break;
			    default: Find<UILabel>("Text").text = string.Empty; break;
			}
		}

		private void DrawBatter(DataModel.Player player, DataModel.GrowthLeagueSchedule growthLeagueSchedule)
		{
			// Strips every non-digit from the enum name, so BATTER_4 becomes "4" for the
			// batting-order label.
			var title = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
			
			Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_battingOrder");
			Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = string.Format(Localization.Get("common_postion_battingLineup"), title);
			Find<UILabel>("Player/Record/Data1/Label").text = Localization.Get("common_record_batter_game");
			Find<UILabel>("Player/Record/Data2/Label").text = Localization.Get("common_record_batter_avg");
			Find<UILabel>("Player/Record/Data3/Label").text = Localization.Get("common_record_batter_h");
			Find<UILabel>("Player/Record/Data4/Label").text = Localization.Get("common_record_batter_hr");
			Find<UILabel>("Player/Record/Data5/Label").text = Localization.Get("common_record_batter_rbi");
			Find<UILabel>("Player/Record/Data6/Label").text = Localization.Get("common_record_batter_sb");
			Find<UILabel>("Player/Record/Data7/Label").text = Localization.Get("common_record_batter_obp");
			Find<UILabel>("Player/Record/Data8/Label").text = Localization.Get("common_record_batter_slg");
			
			// Only the very first round of stage 1 is treated as having no stats yet; every other
			// schedule point shows the recorded values.
			if (growthLeagueSchedule.stage != 1 || growthLeagueSchedule.round != 1)
			{
				Find<UILabel>("Player/Record/Data1/Sprite/Label").text = growthPlayer.playerStats.g.ToString();
				// The custom format has no digit before the point, so 0.3125 renders as ".313" in
				// the usual batting-average style.
				Find<UILabel>("Player/Record/Data2/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.ba);
				Find<UILabel>("Player/Record/Data3/Sprite/Label").text = growthPlayer.playerStats.bs.h.ToString();
				Find<UILabel>("Player/Record/Data4/Sprite/Label").text = growthPlayer.playerStats.bs.hr.ToString();
				Find<UILabel>("Player/Record/Data5/Sprite/Label").text = growthPlayer.playerStats.bs.rbi.ToString();
				Find<UILabel>("Player/Record/Data6/Sprite/Label").text = growthPlayer.playerStats.rs.sb.ToString();
				Find<UILabel>("Player/Record/Data7/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.obp);
				Find<UILabel>("Player/Record/Data8/Sprite/Label").text = string.Format("{0:.##0}", growthPlayer.playerStats.bs.slg);
			}
			else
			{
				// Zeroes every child of Player/Record by name. Each child therefore needs a
				// Sprite/Label path, or Find fails for that child.
				foreach (UnityEngine.Transform transform in Find<UnityEngine.Transform>("Player/Record"))
				{
					Find<UILabel>("Player/Record/{0}/Sprite/Label", transform.name).text = "0";
				}
			}
		}
		
		private void DrawPitcher(DataModel.Player player, DataModel.GrowthLeagueSchedule growthLeagueSchedule)
		{
			Find<UILabel>("Player/Rate/Data2/Label").text = Localization.Get("common_record_pitcher_pitchingOrder");
			// The checks run in order on the enum name. If no branch matches, the order label
			// keeps whatever text it already had.
			if (growthPlayer.lineupOrder.ToString().Contains("START"))
			{
				var title = Regex.Replace(growthPlayer.lineupOrder.ToString(), @"\D", string.Empty);
				Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = string.Format(Localization.Get("common_position_pitcher_startingOrder"), title);
			}
			else if (growthPlayer.lineupOrder.ToString().Contains("RELIEF_3"))
			{
				Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = Localization.Get("common_position_pitcher_reliever01");
			}
			else if (growthPlayer.lineupOrder.ToString().Contains("RELIEF_2"))
			{
				Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = Localization.Get("common_position_pitcher_reliever02");
			}
			else if (growthPlayer.lineupOrder.ToString().Contains("RELIEF_1"))
			{
				Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = Localization.Get("common_position_pitcher_reliever03");
			}
			else if (growthPlayer.lineupOrder.ToString().Contains("SU"))
			{
				Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = Localization.Get("common_position_pitcher_setup");
			}
			else if (growthPlayer.lineupOrder.ToString().Contains("CL"))
			{
				Find<UILabel>("Player/Rate/Data2/Sprite/Label").text = Localization.Get("common_position_pitcher_closing");
			}
				
			Find<UILabel>("Player/Record/Data1/Label").text = Localization.Get("common_record_pitcher_game");
			Find<UILabel>("Player/Record/Data2/Label").text = Localization.Get("common_record_pitcher_era");
			Find<UILabel>("Player/Record/Data3/Label").text = Localization.Get("common_record_pitcher_ip");
			Find<UILabel>("Player/Record/Data4/Label").text = Localization.Get("common_record_pitcher_w");
			Find<UILabel>("Player/Record/Data5/Label").text = Localization.Get("common_record_pitcher_l");
			Find<UILabel>("Player/Record/Data6/Label").text = Localization.Get("common_record_pitcher_hp");
			Find<UILabel>("Player/Record/Data7/Label").text = Localization.Get("common_record_pitcher_sv");
			Find<UILabel>("Player/Record/Data8/Label").text = Localization.Get("common_record_pitcher_so");
		
			if (growthLeagueSchedule.stage != 1 || growthLeagueSchedule.round != 1)
			{
				Find<UILabel>("Player/Record/Data1/Sprite/Label").text = growthPlayer.playerStats.g.ToString();
				Find<UILabel>("Player/Record/Data2/Sprite/Label").text = string.Format("{0:F2}", growthPlayer.playerStats.ps.era);
				// The fractional digit of ip is read as outs in thirds. For ip = 5.2, the fraction
				// is about 0.2; divided by 0.1 and rounded, it gives 2, so the cell shows "5"
				// above "2/3". Math.Round absorbs float error such as 0.19999. A whole value like
				// 7.0 shows just "7".
				Find<UILabel>("Player/Record/Data3/Sprite/Label").text = (growthPlayer.playerStats.ps.ip - (int)growthPlayer.playerStats.ps.ip) > 0 ? 
					string.Format("{0}\n{1}/3", (int)growthPlayer.playerStats.ps.ip, (int)Math.Round((growthPlayer.playerStats.ps.ip - (int)growthPlayer.playerStats.ps.ip) / 0.1)) : 
					string.Format("{0}", (int)growthPlayer.playerStats.ps.ip);
				Find<UILabel>("Player/Record/Data4/Sprite/Label").text = growthPlayer.playerStats.ps.w.ToString();
				Find<UILabel>("Player/Record/Data5/Sprite/Label").text = growthPlayer.playerStats.ps.l.ToString();
				Find<UILabel>("Player/Record/Data6/Sprite/Label").text = growthPlayer.playerStats.ps.hldp.ToString();
				Find<UILabel>("Player/Record/Data7/Sprite/Label").text = growthPlayer.playerStats.ps.sv.ToString();
				Find<UILabel>("Player/Record/Data8/Sprite/Label").text = growthPlayer.playerStats.ps.k.ToString();
			}
			else
			{
				foreach (UnityEngine.Transform transform in Find<UnityEngine.Transform>("Player/Record"))
				{
					Find<UILabel>("Player/Record/{0}/Sprite/Label", transform.name).text = "0";
				}
			}
		}
		
		/// <summary>
		/// Fills the five ability cells in order. This needs AllAbilities to return at least five
		/// entries for the main position, and cells named "1" to "5" under Ability.
		/// </summary>
		private void UpdateAbility(DataModel.Player player, DataModel.GrowthPlayer growthPlayer)
		{
			var ability = Find("Player/PlayerInfo/Ability");
			
			var abilities = DataModel.PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);
			for (int i = 1; i <= 5; ++i)
			{
				var type = abilities[i - 1];
				var value = DataModel.PlayerAbilityTypeUtils.GetValue(type, player.currentAbility);
				var plus = DataModel.PlayerAbilityTypeUtils.GetValue(type, growthPlayer.addedAbilityByGrowthLeague);
				
				SpriteStyles.TableCell(UIUtils.Find<UISprite>(ability, "{0}", i), player.IsBatter, false);
				SpriteStyles.TableCell2(UIUtils.Find<UISprite>(ability, "{0}/Sprite", i), player.IsBatter);
				UIUtils.Find<UILabel>(ability, "{0}/Label", i).text = type.ToLocalizedString();
				UIUtils.Find<UILabel>(ability, "{0}/Value", i).text = value.ToString();
				// The increment is hidden when the growth-league bonus is zero or negative. Its
				// text is still written, so it is correct if the object is shown later.
				UIUtils.Find(ability, "{0}/Increment", i).SetActive(plus > 0);
				UIUtils.Find<UILabel>(ability, "{0}/Increment", i).text = string.Format("(+{0})", plus);
			}
		}
		
		/// <summary>
		/// The current view must be a GrowthLeagueView. Otherwise the cast yields null and reading
		/// the schedule throws.
		/// </summary>
		private void DrawData(DataModel.GrowthPlayer growthPlayer)
		{
			var player = CommonData.FindPlayer(growthPlayer.playerId);
			var growthLeagueSchedule = (UIManager.Instance.CurrentView as GrowthLeagueView).GrowthLeagueSchedule();
			
			Find<Valvador.Data.DataHolder>("Player/PlayerInfo").Data = player;
			Find<UILabel>("Player/PlayerInfo/GrowthType").text = player.growthType.ToLocalizedString();
			Find<UILabel>("Player/PlayerInfo/Name").text = player.DisplayName;
			Find<UILabel>("Player/PlayerInfo/Level").text = string.Format("Lv.{0}", player.level);
			UpdateAbility(player, growthPlayer);
			EvaluationMessage(growthPlayer.lineupOrder);
			Find<UILabel>("Value").text = string.Format("{0:#,##0}", growthPlayer.exp);
			Find<UILabel>("Level/Before").text = "Lv." + growthPlayer.beginLevel;
			Find<UILabel>("Level/After").text = "Lv." + player.level;
			// Plus stays empty when the level did not rise. The Level layout below uses that empty
			// text to drop Plus from the row.
			Find<UILabel>("Level/Plus").text = player.level - growthPlayer.beginLevel <= 0 ? string.Empty : string.Format("(+{0})", player.level - growthPlayer.beginLevel);
			
			float temp;
			var totalSize = Find<UIWidget>("Score").localSize;
			
			// The offset is half the space left over after the Value text. For example, Score
			// width 300 and Value width 100 shift both by 100 from their saved positions.
			temp = (totalSize.x - Find<UILabel>("Value").localSize.x) / 2;
				
			Find<UnityEngine.Transform>("Score").localPosition = new UnityEngine.Vector3(scorePosition.x + temp, scorePosition.y);
			Find<UnityEngine.Transform>("Value").localPosition = new UnityEngine.Vector3(valuePosition.x + temp, valuePosition.y);
			
			// Starting at minus one gap means n counted widgets add n-1 gaps. For example, Before
			// 60, Sprite 20 and After 60 with Plus skipped give -10 + 70 + 30 + 70 = 130.
			var totalWidth = -spaceX;
			foreach (UIWidget widget in Find<UnityEngine.Transform>("Level").GetComponentsInChildren<UIWidget>())
			{
				if (widget.name == "Plus" && widget.GetComponent<UILabel>().text == string.Empty)
					continue;
				
				totalWidth += widget.localSize.x + spaceX;
			}
			
			// Before sits at the left edge of the total width. With the 130 example it goes to
			// -65.
			Find<UnityEngine.Transform>("Level/Before").localPosition = new UnityEngine.Vector3(-totalWidth / 2, 0);
			
			// Without Plus, the arrow is centered just left of zero and After takes the right
			// edge. In the example, Sprite goes to -5 and After to 65. Plus is parked at the
			// origin.
			if (Find<UILabel>("Level/Plus").text == string.Empty)
			{
				Find<UnityEngine.Transform>("Level/Plus").localPosition = new UnityEngine.Vector3(0, 0);
				Find<UnityEngine.Transform>("Level/Sprite").localPosition = new UnityEngine.Vector3(-spaceX / 2, 0);
				Find<UnityEngine.Transform>("Level/After").localPosition = new UnityEngine.Vector3(totalWidth / 2, 0);
			}
			else
			{
				// With Plus present, Plus takes the right edge, the arrow follows Before plus one
				// gap, and After sits one gap left of Plus.
				Find<UnityEngine.Transform>("Level/Plus").localPosition = new UnityEngine.Vector3(totalWidth / 2, 0);
				Find<UnityEngine.Transform>("Level/Sprite").localPosition = new UnityEngine.Vector3(-totalWidth / 2 + Find<UIWidget>("Level/Before").localSize.x + spaceX, 0);
				Find<UnityEngine.Transform>("Level/After").localPosition = new UnityEngine.Vector3(totalWidth / 2 - Find<UIWidget>("Level/Plus").localSize.x - spaceX, 0);
			}
			
			// The experience buff takes priority: the ability buff is shown only when the
			// experience buff is zero. Both share the same Training panel.
			if (growthLeagueSchedule.trainingExpBuff != 0)
			{
				// Positive values get an explicit "+" and negative values keep their own minus
				// sign, so 5 shows "+5" and -3 shows "-3".
				var result = growthLeagueSchedule.trainingExpBuff <= 0 ? growthLeagueSchedule.trainingExpBuff.ToString() : "+" + growthLeagueSchedule.trainingExpBuff.ToString();
				NGUIUtils.Text(Find<UILabel>("Player/Bonus/Training/Label"), Localization.Get("instructiveLeague_playball_text24"), result);
				Find<UILabel>("Player/Bonus/Training/Label").color = new UnityEngine.Color32(255, 255, 255, 255);
				NGUIUtils.SpriteName(Find<UISprite>("Player/Bonus/Training"), "buffpannel_on");
			}
			else if (growthLeagueSchedule.trainingAbilityBuff != 0)
			{
				var result = growthLeagueSchedule.trainingAbilityBuff <= 0 ? growthLeagueSchedule.trainingAbilityBuff.ToString() : "+" + growthLeagueSchedule.trainingAbilityBuff.ToString();
				NGUIUtils.Text(Find<UILabel>("Player/Bonus/Training/Label"), Localization.Get("instructiveLeague_playball_text17"), result);
				Find<UILabel>("Player/Bonus/Training/Label").color = new UnityEngine.Color32(255, 255, 255, 255);
				NGUIUtils.SpriteName(Find<UISprite>("Player/Bonus/Training"), "buffpannel_on");
			}
			else
			{
				// With no training buff, the panel gets the off sprite, the fallback text and a
				// different label color.
				NGUIUtils.Text(Find<UILabel>("Player/Bonus/Training/Label"), Localization.Get("instructiveLeague_play_text37"));
				Find<UILabel>("Player/Bonus/Training/Label").color = new UnityEngine.Color32(57, 134, 255, 255);
				NGUIUtils.SpriteName(Find<UISprite>("Player/Bonus/Training"), "buffpannel_off");
			}
			
			// The event card buff has its own panel and uses the same on/off styling as the
			// training panel.
			if (growthLeagueSchedule.eventCardAbilityBuff != 0)
			{
				var result = growthLeagueSchedule.eventCardAbilityBuff <= 0 ? growthLeagueSchedule.eventCardAbilityBuff.ToString() : "+" + growthLeagueSchedule.eventCardAbilityBuff.ToString();
				NGUIUtils.Text(Find<UILabel>("Player/Bonus/Event/Label"), Localization.Get("instructiveLeague_playball_text17"), result);
				Find<UILabel>("Player/Bonus/Event/Label").color = new UnityEngine.Color32(255, 255, 255, 255);
				NGUIUtils.SpriteName(Find<UISprite>("Player/Bonus/Event"), "buffpannel_on");
			}
			else
			{
				NGUIUtils.Text(Find<UILabel>("Player/Bonus/Event/Label"), Localization.Get("instructiveLeague_play_text37"));
				Find<UILabel>("Player/Bonus/Event/Label").color = new UnityEngine.Color32(57, 134, 255, 255);
				NGUIUtils.SpriteName(Find<UISprite>("Player/Bonus/Event"), "buffpannel_off");
			}
			
			Find<UILabel>("Player/Rate/Data1/Label").text = Localization.Get("instructiveLeague_playball_text07");
			Find<UILabel>("Player/Rate/Data1/Sprite/Label").text = growthPlayer.evaluationPoint.ToString();
			
			// Restyles every cell under Record and Rate as batter or pitcher by lineup position.
			// This happens before the drawers set the cell texts.
			foreach (UnityEngine.Transform parent in transform.Find("Player"))
			{
				if (parent.name == "Record" || parent.name == "Rate")
				{
					foreach (UnityEngine.Transform child in parent)
					{
						SpriteStyles.TableCell(Find<UISprite>("Player/{0}/{1}", parent.name, child.name), DataModel.LineupPositionUtils.IsBatter(growthPlayer.lineupPosition), false);
						SpriteStyles.TableCell2(Find<UISprite>("Player/{0}/{1}/Sprite", parent.name, child.name), DataModel.LineupPositionUtils.IsBatter(growthPlayer.lineupPosition));
					}
				}
			}
			
			// Lineup position decides which table is drawn. The drawers then use lineupOrder only
			// for the order label.
			if (DataModel.LineupPositionUtils.IsBatter(growthPlayer.lineupPosition))
			{
				DrawBatter(player, growthLeagueSchedule);
			} 
			else
			{
				DrawPitcher(player, growthLeagueSchedule);
			}
		}
	}
}
