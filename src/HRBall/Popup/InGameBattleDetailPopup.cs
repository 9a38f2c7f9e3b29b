/*
 * Popup for the current matchup: one panel for the player's own team and one for the opponent. The
 * team on offense shows the batter and the other side shows the pitcher, each with ability values
 * and a sub-skill grid. Open stores the IngameState and own team, shows the layer, then fills
 * everything through SetInfo. OnFirstShow wires both grids to OnCreateItem and OnDrawSubSkill,
 * which render the lists SetSubSkill assigns. Pressing a sub-skill item opens PlayerSubSkillPopup
 * and releasing closes it, tracked by the popup flag.
 */
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.Data;
using HRBall.Components;
using System.Collections.Generic;

namespace HRBall.Popup
{
	public class InGameBattleDetailPopup : NGUIPopup
	{
		/// <summary>
		/// Source of the current Batter, Pitcher and Offense; myTeam is compared with Offense to
		/// decide which side is batting.
		/// </summary>
		private IngameState ingameState;

		private HomeAway myTeam;

		/// <summary>
		/// True while a PlayerSubSkillPopup opened by a press is up; it blocks a second open and
		/// lets the release close it.
		/// </summary>
		private bool popup;

		public InGameBattleDetailPopup()
		{
		}

		public PopupState Open(IngameState ingameState, HomeAway myTeam)
		{
			this.ingameState = ingameState;
			this.myTeam = myTeam;

			ShowLayer();

			SetInfo();

			return this.state;
		}

		/// <summary>
		/// Both grids share the same create and render callbacks, assigned once on first show.
		/// </summary>
		protected override void OnFirstShow()
		{
			Find<DataGridPanel>("My/SubSkill/Scroll/Grid").OnCreateItem = this.OnCreateItem;
			Find<DataGridPanel>("Other/SubSkill/Scroll/Grid").OnCreateItem = this.OnCreateItem;

			Find<DataGridPanel>("My/SubSkill/Scroll/Grid").RenderItem = this.OnDrawSubSkill;
			Find<DataGridPanel>("Other/SubSkill/Scroll/Grid").RenderItem = this.OnDrawSubSkill;
		}

		void SetInfo()
		{
			// Own team is batting when it is the offense; the other side always gets the opposite
			// flag, so one panel shows the batter and the other the pitcher.
			SetMyTeamPlayerInfo(this.myTeam == this.ingameState.Offense);
			SetOtherTeamPlayerInfo(this.myTeam != this.ingameState.Offense);
			SetSubSkill();
		}

		void SetMyTeamPlayerInfo(bool isBatter)
		{
			Find("My/Batter").SetActive(isBatter);
			Find("My/Pitcher").SetActive(!isBatter);

			if(isBatter)
			{
				SetBatterPlayer(Find("My/Batter"));
				SetAbility(Find("My"), this.ingameState.Batter);
			}
			else
			{
				SetPitcherPlayer(Find("My/Pitcher"));
				SetAbility(Find("My"), this.ingameState.Pitcher);

			}
		}

		void SetOtherTeamPlayerInfo(bool isBatter)
		{
			Find("Other/Batter").SetActive(isBatter);
			Find("Other/Pitcher").SetActive(!isBatter);

			if(isBatter) 
			{
				SetBatterPlayer(Find("Other/Batter"));
				SetAbility(Find("Other"), this.ingameState.Batter);
			}
			else
			{
				SetPitcherPlayer(Find("Other/Pitcher"));
				SetAbility(Find("Other"), this.ingameState.Pitcher);
			}
		}

		/// <summary>
		/// Shows at most the 12 latest plate results. With 15 results, resultCnt is 3 and slots
		/// 0–11 show results 3–14; with 5 results, slots 5–11 are hidden and blanked. Home runs are
		/// checked first, so a homer with RBI is still pink; other RBI results are yellow and the
		/// rest black with grey text.
		/// </summary>
		void SetBatterPlayer(GameObject parent)
		{
			IngamePlayer batter = this.ingameState.Batter;
			TextureStyles.SmallPlayerCard(UIUtils.Find<UITexture>(parent, "Card"), batter);
			UIUtils.Find<UILabel>(parent, "Number").text = string.Format(Localization.Get("common_postion_battingLineup"), batter.BattingOrder);
			UIUtils.Find<UILabel>(parent, "Name").text = batter.DisplayName;
			UIUtils.Find<UILabel>(parent, "Position/Label").text = I18nUtils.ToLocalizedString(batter.Position, true);
			UIUtils.Find<UILabel>(parent, "PP").text = batter.FinalAbility.Total.ToString("N0");
			// PPup shows only when a sub-skill ability bonus exists.
			UIUtils.Find(parent, "PPup").SetActive(!(batter.SubSkillAbility == null));

			UIUtils.Find(parent, "NoneResult").SetActive(batter.BatterStat.Results.Count == 0);

			int resultCnt = 0;
			if(batter.BatterStat.Results.Count > 12)
			{
				resultCnt = batter.BatterStat.Results.Count - 12;
			}

			for(int i = 0; i < 12; ++i) {
				if(i + resultCnt < batter.BatterStat.Results.Count) 
				{ 

					string spriteName = string.Empty;
					Color32 fontColor = new Color32();

					if(PaResultCodeUtils.IsHR(batter.BatterStat.Results[i + resultCnt].code))
					{
						fontColor = new Color32(0, 0, 0, 255);
						spriteName = "result_bg_pink";
					} else if(batter.BatterStat.Results[i + resultCnt].RBI > 0)
					{
						fontColor = new Color32(0, 0, 0, 255);
						spriteName = "result_bg_yellow";
					}
					else
					{
						fontColor = new Color32(180, 180, 180, 255);
						spriteName = "result_bg_black";
					}

					UIUtils.Find(parent, "Result_{0}", i).SetActive(true);
					UIUtils.Find<UISprite>(parent, "Result_{0}", i).spriteName = spriteName;
					UIUtils.Find<UILabel>(parent, "Result_{0}/Label", i).color = fontColor;
					UIUtils.Find<UILabel>(parent, "Result_{0}/Label", i).text = I18nUtils.ToLocalizedString(batter.BatterStat.Results[i + resultCnt].Text);
				}
				else
				{
					UIUtils.Find(parent, "Result_{0}", i).SetActive(false);
					UIUtils.Find<UILabel>(parent, "Result_{0}/Label", i).text = string.Empty;
				}
			}
		}

		void SetPitcherPlayer(GameObject parent) 
		{
			IngamePlayer pitcher = this.ingameState.Pitcher;
			TextureStyles.SmallPlayerCard(UIUtils.Find<UITexture>(parent, "Card"), pitcher);
			UIUtils.Find<UILabel>(parent, "Name").text = pitcher.DisplayName;
			UIUtils.Find<UILabel>(parent, "Position/Label").text = I18nUtils.ToLocalizedString(pitcher.lineupPosition, true);
			UIUtils.Find<UILabel>(parent, "PP").text = pitcher.FinalAbility.Total.ToString("N0");
			UIUtils.Find(parent, "PPup").SetActive(!(pitcher.SubSkillAbility == null));
			UIUtils.Find<UILabel>(parent, "Frame/IP").text = pitcher.PitcherStat.IP.ToString();
			UIUtils.Find<UILabel>(parent, "Frame/PIT").text = pitcher.PitcherStat.PIT.ToString();
			UIUtils.Find<UILabel>(parent, "Frame/SO").text = pitcher.PitcherStat.SO.ToString();
			UIUtils.Find<UILabel>(parent, "Frame/B").text = pitcher.PitcherStat.B.ToString();
			UIUtils.Find<UILabel>(parent, "Frame/HR").text = pitcher.PitcherStat.HR.ToString();
			UIUtils.Find<UILabel>(parent, "Frame/RA").text = pitcher.PitcherStat.RA.ToString();
		}

		/// <summary>
		/// Uses the first five ability types for the player's main position, so AllAbilities must
		/// return at least five. Frames are blue for batters and red for pitchers. The value is the
		/// final ability, and "(+n)" is shown only when final exceeds default, e.g. default 60,
		/// final 65 shows "65" and "(+5)". The select effects are switched off.
		/// </summary>
		void SetAbility(GameObject parent, IngamePlayer player)
		{
			GameObject root = UIUtils.Find(parent, "Ability");

			int defaultValue;
			int finalValue;

			PlayerAbilityType[] abilityTypeList = PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);

			// 能力UI
			for(int i = 1; i <= 5; ++i) 
			{
                UIUtils.Find<UISprite>(root, "Frame/DescSprite_{0}", i).spriteName = player.IsBatter ? "table_blue_1" : "table_red_1";
                UIUtils.Find<UISprite>(root, "Frame/ValueSprite_{0}", i).spriteName = player.IsBatter ? "table_blue_2" : "table_red_2";

				PlayerAbilityType type = abilityTypeList[i - 1];

				defaultValue = PlayerAbilityTypeUtils.GetValue(type, player.PlayerOrigin.defaultAbility);
				finalValue = PlayerAbilityTypeUtils.GetValue(type, player.FinalAbility);

				UIUtils.Find<UILabel>(root, "AbilityName_{0}", i).text = I18nUtils.ToLocalizedString(type);

				UIUtils.Find<UILabel>(root, "AbilityValue_{0}", i).color = new Color32(255, 255, 255, 255);
				UIUtils.Find<UILabel>(root, "AbilityValue_{0}", i).text = finalValue.ToString();
				UIUtils.Find(root, "AbilityValue_{0}/Increment", i).SetActive(finalValue > defaultValue);
				UIUtils.Find<UILabel>(root, "AbilityValue_{0}/Increment", i).text = string.Format("(+{0})", finalValue - defaultValue);

				UIUtils.Find<EffectManager>(root, "Frame/Select_{0}/Effect_B", i).Set(false);
				UIUtils.Find<EffectManager>(root, "Frame/Select_{0}/Effect_P", i).Set(false);
			}
		}

		/// <summary>
		/// Builds five entries per side. Slot i is filled only if it is within the slot count for
		/// the player's grade and a sub-skill with that slot exists, and the trigger state comes
		/// from IsSubSkillTriggered(i). Unfilled entries keep a null subSkill and draw as empty
		/// slots. Both lists are sorted before being handed to the grids.
		/// </summary>
		void SetSubSkill() 
		{
			List<SubSkillShowInfo> infoList = new List<SubSkillShowInfo>();
			List<SubSkillShowInfo> opponentInfoList = new List<SubSkillShowInfo>();

			// Own player is the batter when own team is on offense, otherwise the pitcher;
			// matchPlayer is always the other one.
			IngamePlayer myPlayer = (myTeam == this.ingameState.Offense) ? this.ingameState.Batter : this.ingameState.Pitcher;
			IngamePlayer matchPlayer = (myTeam != this.ingameState.Offense) ? this.ingameState.Batter : this.ingameState.Pitcher;

			for(int i = 1; i <= 5; ++i) 
			{
				SubSkillShowInfo info = new SubSkillShowInfo();
				SubSkillShowInfo opponentInfo = new SubSkillShowInfo();

				info.isBatter = myPlayer.IsBatter;
				opponentInfo.isBatter = matchPlayer.IsBatter;

				if(i <= PlayerGradeUtils.GetSubSkillSlot(myPlayer.PlayerOrigin.grade)) 
				{
					if(myPlayer.subSkills.Count > 0) 
					{
						// List.Find returns the first sub-skill in slot i, or null when none is in
						// that slot.
						SubSkill subSkillData = myPlayer.subSkills.Find((p) => { return p.slot == i; });
						if(subSkillData != null) 
						{
							info.bTriggered = myPlayer.IsSubSkillTriggered(i);
							info.subSkill = subSkillData;
						}
					}
				}

				if(i <= PlayerGradeUtils.GetSubSkillSlot(matchPlayer.PlayerOrigin.grade)) {
					if(matchPlayer.subSkills.Count > 0) 
					{
						SubSkill subSkillData = matchPlayer.subSkills.Find((p) => { return p.slot == i; });
						if(subSkillData != null) 
						{
							opponentInfo.bTriggered = matchPlayer.IsSubSkillTriggered(i);
							opponentInfo.subSkill = subSkillData;
						}
					}
				}
				infoList.Add(info);
				opponentInfoList.Add(opponentInfo);
			}

			infoList.Sort(new CompareSubSkillShowInfo());
			opponentInfoList.Sort(new CompareSubSkillShowInfo());

			Find<DataHolder>("My/SubSkill/Scroll/Grid").Data = infoList;
			Find<DataHolder>("Other/SubSkill/Scroll/Grid").Data = opponentInfoList;
		}

		/// <summary>
		/// The press handler is attached to the DataHolder on the item's root object (empty path),
		/// so presses carry that item's data.
		/// </summary>
		void OnCreateItem(GameObject go)
		{
			DataHolder dataBinder = go.Find<DataHolder>(string.Empty);
			dataBinder.OnEvent.Add(new DataEvents
			{
				OnPress = (System.Action<DataEventSource, bool>)this.OnPressSubSkill
			});
		}

		/// <summary>
		/// Values that are not SubSkillShowInfo are ignored. A triggered skill shows a bright slot,
		/// a full-alpha icon and its effect text. An untriggered one dims the icon to 0.3 and hides
		/// the text. An empty slot hides the icon and dims the slot.
		/// </summary>
		void OnDrawSubSkill(GameObject go, object value) 
		{
			SubSkillShowInfo info = (value as SubSkillShowInfo);
			if(info != null) {
				SpriteStyles.TableCell2(go.Find<UISprite>("Sprite"), info.isBatter);
				if(info.subSkill != null) 
				{
					go.Find<UISprite>("Slot").alpha = 1.0f;
					go.Find("Slot/Icon").SetActive(true);
					go.Find("Label").SetActive(true);

					go.Find<UISprite>("Slot/Icon").spriteName = I18nUtils.GetSubSkillIconName(info.subSkill.id);
					go.Find<UISprite>("Slot").spriteName = info.bTriggered ? "com_item_bg_01" : "com_item_bg_02";
					go.Find<UISprite>("Slot/Icon").alpha = info.bTriggered ? 1.0f : 0.3f;
					go.Find("Label").SetActive(info.bTriggered);

					if(info.bTriggered) 
					{
						string text = string.Empty;
						int i = 0;
						// One line per affected ability type, joined by newlines, each with the
						// same GetSkillAbility value, e.g. "Power + 5".
						foreach(int type in CommonData.propertyData.subSkillPropertyData[info.subSkill.id].effectedPlayerAbilityTypes)
						{
							if(i > 0) 
							{
								text += "\n";
							}
							text += string.Format("{0} + {1}", I18nUtils.ToLocalizedString((PlayerAbilityType)type), CommonData.propertyData.GetSkillAbility(info.subSkill));
							++i;
						}
						go.Find<UILabel>("Label").text = text;
					}
				}
				else {
					go.Find("Slot/Icon").SetActive(false);
					go.Find<UISprite>("Slot").spriteName = "com_item_bg_02";
					go.Find<UISprite>("Slot").alpha = 0.3f;
					go.Find("Label").SetActive(false);
				}
			}
		}

		/// <summary>
		/// A press opens the popup anchored to the item's widget, but only for an item with a skill
		/// and when none is already open. Any release while the flag is set closes it.
		/// </summary>
		protected void OnPressSubSkill(DataEventSource dataBinder, bool pressed)
		{
			DataHolder holder = (dataBinder as DataHolder);
			SubSkillShowInfo info = holder.Data as SubSkillShowInfo;
			if(pressed && !this.popup)
			{
				if(info != null && info.subSkill != null)
				{
					UIManager.Instance.Popup<PlayerSubSkillPopup>().Open(info.subSkill, holder.GetComponent<UIWidget>());
					popup = true;
				}
			}
			else if(!pressed && popup)
			{
				UIManager.Instance.Popup<PlayerSubSkillPopup>().Close();
				popup = false;
			}
		}
	}
}
