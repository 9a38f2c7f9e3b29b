/*
 * Lets the user pick inventory players as material for raising one main skill's grade, previews
 * the gold cost and resulting grade, sends the upgrade and then animates the gauge. Open looks the
 * player and skill up in CommonData and calls SetInfo, which rebuilds the inventory list and
 * labels, then ResetValues and SetTotalConsumCost draw the base gauge and the preview. Each
 * selection change runs OnClickPlayer, which may drop the last pick before SetTotalConsumCost
 * recomputes. The decision button runs StartSkillUpgrade, which waits for PostMainSkillEnhance and
 * starts AnimationGauage only if the reply set enhanced. The animation ends by calling SetInfo
 * again. addExp, remainExp and upgradeCount are shared between the preview and the animation.
 */
namespace HRBall.Popup {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Valvador.UI;
	using Valvador.Data;
	using Valvador.NGUI;
	using Valvador.Http;
	using HRBall.DataModel;
	using HRBall.Components;

	public class MainSkillMaterialPopup : Valvador.NGUI.NGUIPopup {

		[SerializeField]
		PlayerCardList inventoryList;
		
		// 상태
		Player player; 
		Player selectPlayer;
		MainSkill skill;
		
		List<Player> inventoryPlayers = new List<Player>();
		
		// 선택
		int addExp;
		/// <summary>
		/// Exp left inside the previewed grade after the thresholds crossed by the selection are
		/// subtracted.
		/// </summary>
		int remainExp;
		/// <summary>
		/// Number of grades the current selection would add; AnimationGauage and
		/// MainSkillUpgradePopup read the last value SetTotalConsumCost left here.
		/// </summary>
		int upgradeCount;
		/// <summary>
		/// Set by OnClickPlayer when the exp held before the last pick already covers every
		/// threshold up to limitPassCount.
		/// </summary>
		bool isMaxExp;
		// Set by the upgrade reply; the gauge animation plays only for an upgrade that happened.
		bool enhanced;
		
		/// <summary>
		/// Only shown in the "n/10" count label.
		/// </summary>
		int maxSelectionCount = 10;
		
		/// <summary>
		/// 메인스킬 강화 재료캐릭 선택창 열기
		/// </summary>
		public Valvador.UI.PopupState Open(MainSkill skill, Player player) {
			// Works on the instances held in CommonData, found by id, rather than on the
			// arguments; SetInfo repeats the lookup so values refreshed after an upgrade are used.
			this.player = CommonData.FindPlayer(player.id);
			this.skill = CommonData.FindPlayer(player.id).mainSkills.Find (p => p.id == skill.id);

			// Clearing filter and sort makes each opening start unfiltered, since SetInfo passes
			// these properties back into Init.
			inventoryList.Filter = null;
			inventoryList.SortOption = null;

			SetInfo ();
			ShowLayer ();

			return this.state;
		}
		
		//***********************************
		// 기본 설정
		//***********************************
		
		protected override void OnFirstShow() {
			base.OnFirstShow();
			
			// Wired once on first show; the button stays disabled until SetTotalConsumCost finds a
			// selection and enough gold.
			EventDelegate.Add(this.Find<UIButton>("Frame/DecisionBtn").onClick, OnClickDicisionBtn);
			this.Find<UIButton>("Frame/DecisionBtn").IsEnabled (false);
			inventoryList.OnSelectionChange = OnClickPlayer;
		}
		
		//***********************************
		// 정보 설정
		//***********************************
		void SetInfo() {
			player = CommonData.FindPlayer(player.id);
			skill = CommonData.FindPlayer(player.id).mainSkills.Find (p => p.id == skill.id);

			// Candidates are releasable players other than the skill's owner, compared by
			// reference with the instance FindPlayer just returned.
			inventoryPlayers = CommonData.players.FindAll(p => p.IsReleasable && p != player);
			inventoryList.Init(inventoryPlayers, PlayerFilterType.All, inventoryList.Filter, inventoryList.SortOption, true, true);
			LableStyles.ButtonGrayed3(this.Find<UILabel>("Frame/DecisionBtn/Label"), inventoryList.Selections.Count > 0);
			this.Find<DataHolder>("Selection").Data = null; 

			// A fresh array the length of the renderer's defaults, with only the first slot set
			// from CheckUpgrabableMessage; the other slots stay null.
			var messages = new string [Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages.Length]; 
			messages[0] = CheckUpgrabableMessage();
			Find("Selection/Info/PlayerInfo(Clone)").GetComponent<PlayerInfoRenderer>().DefaultMessages = messages;

			Valvador.NGUI.NGUIUtils.SpriteName(this.Find<UISprite>("Info/Icon"), I18nUtils.GetMainSkillIconName(skill.id));

			// ResetValues draws the unselected state first, then SetTotalConsumCost overlays the
			// preview, or calls ResetValues again when nothing is selected.
			ResetValues();
			SetTotalConsumCost();
		}

		void ResetValues() {
			isMaxExp = false;

			var growthTypes = I18nUtils.ToLocalizedString (CommonData.propertyData.mainSkillPropertyData[skill.id].effectedPlayerAbilityTypes[0]);

			// The first localized type is the starting text, so the loop skips it because it
			// matches; with types Power and Speed the label reads "Power, Speed".
			if ( CommonData.propertyData.mainSkillPropertyData[skill.id].effectedPlayerAbilityTypes.Count > 1) { 
				CommonData.propertyData.mainSkillPropertyData[skill.id].effectedPlayerAbilityTypes.ForEach (p => {
					if(I18nUtils.ToLocalizedString(p) != growthTypes)
						growthTypes += ", " + I18nUtils.ToLocalizedString (p);
				});
			}

			this.Find<UILabel>("Info/GrowthType").text = growthTypes;
			this.Find<UILabel>("Info/SkillName").text = I18nUtils.GetMainSkillName(skill.id);
			this.Find<UILabel>("Info/SkillDescription").text = string.Format(I18nUtils.GetMainSkillDesc(skill.id), CommonData.propertyData.mainSkillPropertyData[skill.id].effectAbility[(int)skill.grade]);

			this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = skill.grade.ToLocalizedString ();
				
			// A fully limit-broken player whose skill grade has reached the cap for the player's
			// origin grade gets a full gauge, hidden exp and a tip instead of a next grade.
			if(player.MaxLimitBreaked && (int)skill.grade >= CommonData.propertyData.limitbreakMaterialForm[player.PlayerOrigin.grade].maxLimitCount) {
				Find ("Info/Gauage/Exp").SetActive (false); 
				this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = Localization.Get("common_mainSkillTip_02");

				this.Find<UISlider>("Info/Gauage").value = 1;
				
			} else {

				Find ("Info/Gauage/Exp").SetActive (true); 
				// The label shows threshold plus one as the target because SetTotalConsumCost
				// needs exp strictly above the threshold to cross a grade; exp 50 against
				// threshold 99 reads 50/100 while the slider shows about 0.505.
				this.Find<UILabel>("Info/Gauage/Exp").text = skill.exp.ToString("N0")+"[00B0FFFF]/"+(CommonData.propertyData.mainSkillGradeExp[skill.grade]+1).ToString("N0");
				this.Find<UISlider>("Info/Gauage").value = (float)skill.exp / (float)CommonData.propertyData.mainSkillGradeExp[skill.grade];

				// At limitPassCount the next grade is replaced by a tip.
				if((int)skill.grade == player.limitPassCount) {
					this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = Localization.Get("common_mainSkillTip_01");
				} else {
					this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = ((MainSkillGrade)((int)skill.grade + 1)).ToLocalizedString ();
				}

			}

			// Clears the preview bar and all effects, so both a fresh open and an empty selection
			// start without them.
			this.Find<UISlider>("Info/Gauage/AddGauage").value = 0;
			this.Find<EffectManager>("Info/Icon/LoopEffect").Set (false);
			this.Find<EffectManager>("Info/Icon/ExpEffect").Set (false);
			this.Find<EffectManager>("Info/Icon/LevelEffect").Set (false);
			this.Find<EffectManager>("Info/Gauage/Effect").Set (false);
		}

		void SetTotalConsumCost() {
			int totalConsumGold = 0;
			addExp = 0;
			remainExp = 0;
			upgradeCount = 0;

			// Exp and gold per material depend only on that player's origin grade, looked up in
			// mainSkillEnhanceInfo.
			foreach(var player in inventoryList.Selections) {
				addExp += CommonData.propertyData.mainSkillEnhanceInfo[player.PlayerOrigin.grade].chargeExp;
				totalConsumGold += CommonData.propertyData.mainSkillEnhanceInfo[player.PlayerOrigin.grade].useGoldAmount;
			}

			this.Find<UILabel>("Frame/DecisionBtn/Sprite/Gold").text = totalConsumGold.ToString("N0");
			this.Find<UILabel>("Info/RequestExp").text = Localization.Get ("bigCard_popup_mainSkill_material_text04")+" "+addExp.ToString ("N0");

			// The button, label style and effect all use the same test: gold covers the cost and
			// at least one material is chosen.
			this.Find<UIButton>("Frame/DecisionBtn").IsEnabled(CommonData.user.gold >= totalConsumGold && inventoryList.Selections.Count > 0);
			LableStyles.ButtonGrayed3(this.Find<UILabel>("Frame/DecisionBtn/Label"), CommonData.user.gold >= totalConsumGold && inventoryList.Selections.Count > 0);
			this.Find<EffectManager>("Frame/DecisionBtn").Set(CommonData.user.gold >= totalConsumGold && inventoryList.Selections.Count > 0);

			if(inventoryList.Selections.Count > 0) {
				remainExp = skill.exp + addExp;
				
				// Exp exactly equal to the threshold enters this branch but crosses no grade,
				// because the loop below requires more than the threshold.
				if(remainExp >= CommonData.propertyData.mainSkillGradeExp[skill.grade]) {
					// Subtracts thresholds one grade at a time while more than the threshold
					// remains; with thresholds 100 and 200 and 50 + 300 exp, 350 becomes 250 then
					// 50, giving upgradeCount 2.
					for(int i = (int)skill.grade; i < CommonData.propertyData.mainSkillGradeExp.Count; i++) {
						if(remainExp - CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)(0 + i)] > 0) {
							remainExp = remainExp - CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)(0 + i)];
							upgradeCount++;
						} else {
							break;
						}
					}

					// Total exp the crossed grades consume at threshold plus one each: 101 + 201 =
					// 302 in the example above.
					int tmpAddExp = 0;
					for (int j = (int)skill.grade; j < (int)skill.grade + upgradeCount; j++) {
						tmpAddExp += CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)j] + 1;
					}

					// With the limit fully broken the preview may go past limitPassCount and is
					// bounded only by the threshold table.
					if(player.MaxLimitBreaked) {
						this.Find<UISlider>("Info/Gauage").value = 0;
						this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = "[FF4040FF]"+ ((MainSkillGrade)((int)skill.grade + upgradeCount)).ToLocalizedString ();
						
						if((int)skill.grade + upgradeCount < player.limitPassCount) {
							this.Find<UISlider>("Info/Gauage/AddGauage").value = (float)(remainExp) / (float)CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)];
							this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = ((MainSkillGrade)((int)skill.grade + upgradeCount + 1)).ToLocalizedString ();
						} else {
							this.Find<UISlider>("Info/Gauage/AddGauage").value = 1;
							this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = Localization.Get("common_mainSkillTip_02");
						}
						
						// Subtracting upgradeCount takes the extra point per crossed grade, so 50
						// - 2 = 48, the same as 350 - 302 in the other branch.
						this.Find<UILabel>("Info/Gauage/Exp").text = "[FF4040FF]" + (remainExp - upgradeCount)+ "[-][00B0FFFF]/" +(CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)]+1);
						this.Find<UILabel>("Info/RequestExp").text = Localization.Get ("bigCard_popup_mainSkill_material_text04")+" "+addExp.ToString ("N0");
					} else {
						// Without a full limit break the preview may reach limitPassCount but not
						// go beyond it.
						if((int)skill.grade + upgradeCount <= player.limitPassCount) {
							// Recomputed with the plus-one rule: 350 - 302 = 48.
							remainExp = skill.exp + addExp - tmpAddExp;

							this.Find<UISlider>("Info/Gauage").value = 0;
							this.Find<UISlider>("Info/Gauage/AddGauage").value = (float)(remainExp) / (float)CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)];
							this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = "[FF4040FF]" + ((MainSkillGrade)((int)skill.grade + upgradeCount)).ToLocalizedString ();

							if((int)skill.grade + upgradeCount == player.limitPassCount) {
								this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = Localization.Get("common_mainSkillTip_01");
							} else {
								this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = ((MainSkillGrade)((int)skill.grade + upgradeCount + 1)).ToLocalizedString ();
							}

							this.Find<UILabel>("Info/Gauage/Exp").text = "[FF4040FF]" + remainExp+ "[-][00B0FFFF]/" +(CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)]+1);
							this.Find<UILabel>("Info/RequestExp").text = Localization.Get ("bigCard_popup_mainSkill_material_text04")+" "+addExp.ToString ("N0");
						} else {
							// The selection overshoots limitPassCount, so one grade is dropped and
							// the bar is shown full at that grade's threshold; the decremented
							// count is what the animation and upgrade popup later receive.
							upgradeCount--;
							remainExp = CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)];

							this.Find<UISlider>("Info/Gauage/AddGauage").value = 1;
							this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = ((MainSkillGrade)((int)skill.grade + upgradeCount)).ToLocalizedString ();

							if((int)skill.grade + upgradeCount == player.limitPassCount) {
								this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = Localization.Get("common_mainSkillTip_01");
							} else {
								this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = ((MainSkillGrade)((int)skill.grade + upgradeCount)).ToLocalizedString ();
							}

							this.Find<UILabel>("Info/Gauage/Exp").text = "[FF4040FF]" + remainExp+ "[-][00B0FFFF]/" +(CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)]+1);
							// tmpAddExp was summed before the decrement.
							this.Find<UILabel>("Info/RequestExp").text = Localization.Get ("bigCard_popup_mainSkill_material_text04")+" "+(tmpAddExp - skill.exp).ToString ("N0");
						}
					}
				} else {
					// No grade crossed: the preview bar is the current plus added exp over the
					// threshold, e.g. (50 + 30) / 100 = 0.8.
					this.Find<UISlider>("Info/Gauage/AddGauage").value = (addExp + (float)skill.exp) / (float)CommonData.propertyData.mainSkillGradeExp[skill.grade];
					this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = skill.grade.ToLocalizedString ();

					if((int)skill.grade == player.limitPassCount) {
						this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = Localization.Get("common_mainSkillTip_01");
					} else {
						this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = ((MainSkillGrade)((int)skill.grade + 1)).ToLocalizedString ();
					}

					// upgradeCount is 0 on this path, so this is the current grade's target.
					this.Find<UILabel>("Info/Gauage/Exp").text = "[FF4040FF]" + remainExp+ "[-][00B0FFFF]/" +(CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)((int)skill.grade + upgradeCount)]+1);
					this.Find<UILabel>("Info/RequestExp").text = Localization.Get ("bigCard_popup_mainSkill_material_text04")+" "+addExp.ToString ("N0");
				}
			} else {
				ResetValues();
			}
		}

		/// <summary>
		/// Fills the main bar from the current exp fraction towards the goal, then for each crossed
		/// grade resets it to 0 and refills with the exp left after the thresholds passed so far
		/// (beforeMaxExp). With thresholds 100 and 200, exp 50 and addExp 300, the bar fills to 1
		/// (350/100 capped), then to 1 again ((350 - 100)/200 capped), stopping once countGrade
		/// reaches limitGrade.
		/// </summary>
		IEnumerator AnimationGauage() {
			this.Find<UISlider>("Info/Gauage/AddGauage").value = 0;
			
			int currentMaxExp = CommonData.propertyData.mainSkillGradeExp[skill.grade];
			
			float startValue = (float)skill.exp / (float)currentMaxExp;
			float goalValue = ((float)(skill.exp + addExp) / (float)currentMaxExp) >= 1 ? 1 : (float)(skill.exp + addExp) / (float)currentMaxExp;
			bool isAnimation = true;
			MainSkillGrade limitGrade = skill.grade + upgradeCount;
			MainSkillGrade countGrade = skill.grade;
			int beforeMaxExp = 0;
			
			this.Find<EffectManager>("Frame/DecisionBtn").Set (false);

			yield return new WaitForSeconds (0.1f);

			this.Find<EffectManager>("Info/Icon/LoopEffect").Set (true);

			this.Find<CustomLoopSound>("Info/Gauage").enabled = true;

			// When the target grade reaches the cap, the bar is driven to full regardless of the
			// exp ratio.
			if ((int)limitGrade >= CommonData.propertyData.limitbreakMaterialForm[player.PlayerOrigin.grade].maxLimitCount) {
				goalValue = 1;
			}
			
			while(isAnimation) {
				while(startValue < goalValue) {
					this.Find<UISlider>("Info/Gauage").value = startValue;
					// Advances by Time.deltaTime each step, so one full bar takes about a second.
					startValue += Time.deltaTime;
					yield return new WaitForFixedUpdate();
				}
				
				if(upgradeCount > 0) {
					// Refilling stops once the counted grade reaches the cap for the player's
					// origin grade, and the next-grade label is blanked.
					if((int)countGrade < CommonData.propertyData.limitbreakMaterialForm[player.PlayerOrigin.grade].maxLimitCount) {
						if(limitGrade > countGrade) {
							this.Find<UISlider>("Info/Gauage").value = 0;
							beforeMaxExp += CommonData.propertyData.mainSkillGradeExp[countGrade];
							countGrade++;
							currentMaxExp = CommonData.propertyData.mainSkillGradeExp[countGrade];
							startValue = 0;
							goalValue = ((float)(skill.exp + addExp - beforeMaxExp) / (float)currentMaxExp) >= 1 ? 1 : (float)(skill.exp + addExp - beforeMaxExp) / (float)currentMaxExp;
							
							this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = countGrade.ToLocalizedString ();
						} else {
							this.Find<UISlider>("Info/Gauage").value = goalValue;
							isAnimation = false;
							
							this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = countGrade.ToLocalizedString ();
						}
					} else {
						this.Find<UISlider>("Info/Gauage").value = 1;
						isAnimation = false;
						this.Find<UILabel>("Info/Gauage/CurSkillGrade").text = countGrade.ToLocalizedString ();
						this.Find<UILabel>("Info/Gauage/NextSkillGrade").text = string.Empty;
					} 
				} else {
					this.Find<UISlider>("Info/Gauage").value = goalValue;
					isAnimation = false;
				}
			}
			
			this.Find<EffectManager>("Info/Icon/LoopEffect").Set (false);
			// ExpEffect plays for an exp-only gain, LevelEffect when at least one grade was
			// gained.
			this.Find<EffectManager>("Info/Icon/ExpEffect").Set (upgradeCount == 0);
			this.Find<EffectManager>("Info/Icon/LevelEffect").Set (upgradeCount != 0);
			this.Find<EffectManager>("Info/Gauage/Effect").Set (true);
			this.Find<CustomLoopSound>("Info/Gauage").StopLoopSound();
			this.Find<CustomLoopSound>("Info/Gauage").enabled = false;
			SoundManager.Instance.PlaySoundByKey("SKILL_POWERUP_SUCCESS");
			
			yield return new WaitForSeconds(1);

			// After a one-second pause the result popup shows the gained grades, then SetInfo
			// reloads everything from CommonData and clears the selection preview.
			if(upgradeCount > 0) {
				UIManager.Instance.Popup<MainSkillUpgradePopup>().Open(skill, upgradeCount);
			}
			
			SetInfo();
		}

		/// <summary>
		/// A fully limit-broken player can upgrade while the grade is below the cap; otherwise the
		/// skill is blocked only when it sits at limitPassCount with exp at or above that grade's
		/// threshold.
		/// </summary>
		bool CheckUpgradableSkill (){
			if (player.MaxLimitBreaked) {
				return (int)skill.grade < CommonData.propertyData.limitbreakMaterialForm[player.PlayerOrigin.grade].maxLimitCount;
			} else {
				if((int)skill.grade == player.limitPassCount && skill.exp >= CommonData.propertyData.mainSkillGradeExp[skill.grade]) {
					return false;
				}else {
					return true;
				}
			}
		}

		/// <summary>
		/// Mirrors CheckUpgradableSkill case by case and returns the text for each outcome.
		/// </summary>
		string CheckUpgrabableMessage() {
			if (player.MaxLimitBreaked) {
				if((int)skill.grade >= CommonData.propertyData.limitbreakMaterialForm[player.PlayerOrigin.grade].maxLimitCount) {
					return "common_mainSkillTip_04";
				} else {
					return "inventory_popup_breakLimit_text06";
				}

			} else {
				if((int)skill.grade == player.limitPassCount && skill.exp >= CommonData.propertyData.mainSkillGradeExp[skill.grade]) {
					return "common_mainSkillTip_06";
				} else {
					return "inventory_popup_breakLimit_text06";
				}
			}
		}

		//***********************************
		// UI 이벤트
		//***********************************
		void OnClickPlayer() {
			// The last entry of Selections is treated as the pick that triggered this call, or
			// null when nothing is selected.
			selectPlayer = inventoryList.Selections.Count <= 0 ? null : inventoryList.Selections[inventoryList.Selections.Count - 1];

			if (CheckUpgradableSkill ()) {
				// addExp starts from the skill's own exp here; SetTotalConsumCost later resets it
				// to material exp only.
				addExp = skill.exp;

				for(int i = 0 ; i < inventoryList.Selections.Count ;i++) {
					// The check runs before the last material's exp is added, so it asks whether
					// the earlier picks alone already reach the limit.
					if(i == inventoryList.Selections.Count -1) {

						int tmpExp = 0;

						// Sums the thresholds from the current grade through limitPassCount; at
						// grade 0 with limitPassCount 1 and thresholds 100 and 200 this is 300, so
						// 50 own exp plus 260 from earlier picks (310) marks the last pick as
						// surplus.
						for(int j = (int)skill.grade ; j < player.limitPassCount + 1 ; j++) {
							tmpExp += CommonData.propertyData.mainSkillGradeExp[(MainSkillGrade)j];
						}

						isMaxExp = addExp >= tmpExp;
					}
					addExp += CommonData.propertyData.mainSkillEnhanceInfo[inventoryList.Selections[i].PlayerOrigin.grade].chargeExp;
				}

				// A surplus pick is removed from the selection; if it is not in the selection the
				// method returns with nothing updated.
				if (isMaxExp) {
					if (inventoryList.Selections.Contains (selectPlayer)) {
						inventoryList.ClearSelection (selectPlayer);
					} else {
						return;
					}
				} 

				this.Find<DataHolder> ("Selection").Data = selectPlayer; 
				this.Find<UIButton> ("Frame/DecisionBtn").IsEnabled (inventoryList.Selections.Count > 0);
				LableStyles.ButtonGrayed3 (this.Find<UILabel> ("Frame/DecisionBtn/Label"), inventoryList.Selections.Count > 0);
				this.Find<UILabel> ("Frame/Count").text = inventoryList.Selections.Count + "/" + maxSelectionCount;

				SetTotalConsumCost ();
			} else {
				// A skill that cannot be upgraded at all clears every pick.
				inventoryList.ClearSelection();
			}
		}
		
		void OnClickDicisionBtn() {
			List<long> materialPlayerIds = new List<long>();

			foreach(Player player in inventoryList.Selections) {
				materialPlayerIds.Add(player.id);
			}

			// Disabled before the request so another click cannot start a second upgrade; SetInfo
			// re-enables it through SetTotalConsumCost once a new selection is made.
			this.Find<UIButton>("Frame/DecisionBtn").IsEnabled(false);
			LableStyles.ButtonGrayed3(this.Find<UILabel>("Frame/DecisionBtn/Label"), false);
			StartCoroutine(StartSkillUpgrade(skill.id, materialPlayerIds));			
		}
		
		//***********************************
		// 코루틴
		//***********************************
		//메인스킬 강화 진행
		IEnumerator StartSkillUpgrade(int skillId, List<long> materialPlayerIds) {			
			
			// The animation starts only after the request finishes, and only when it succeeded.
			enhanced = false;
			// Waits for the request coroutine to finish, so enhanced is read only after the reply
			// has been handled.
			yield return StartCoroutine(PostMainSkillEnhance(skill.id, materialPlayerIds));
			if (enhanced) StartCoroutine("AnimationGauage");
		}
		
		IEnumerator PostMainSkillEnhance(int skillId, List<long> materialPlayerIds) {
			try {
				// Sends the skill id and every selected material's id.
				using(HttpRequest request = HttpApi.Post("/player/skill/enhance", "skillId", skillId, "materialPlayerIds", materialPlayerIds)) {
					// Send runs this callback with the reply: it sets enhanced, copies gold and
					// diamond, updates players from the reply and removes each material from
					// CommonData.players by id before telling the layers to refresh user info.
					yield return StartCoroutine(HttpApi.Send<HttpRequest>(request, (r) => { var root = SimpleJSON.JSON.Parse(r.ResponseText);
						enhanced = true;
						CommonData.user.gold = root["currencies"]["gold"].AsInt;
						CommonData.user.diamond = root["currencies"]["diamond"].AsInt;
						
						CommonData.UpdatePlayers(root["players"]);
						
						for(int i = 0; i < inventoryList.Selections.Count; i ++) {
							CommonData.players.Remove(CommonData.FindPlayer(inventoryList.Selections[i].id));
						}
						
						//상단정보 업데이트
						UIManager.Instance.SendMessageToLayers("OnSyncUser", null, SendMessageOptions.DontRequireReceiver);
					}));

					// Three error cases open a message popup, an empty message among them; any
					// other error message opens none here.
					if(request.Error != null) {
						if(string.IsNullOrEmpty(request.Error.Message)){
							UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("error_message_popup_text"));
						}
						else if(request.Error.Message == "not_enough_gold"){
							UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("common_notEnoughGoldDesc_popup_text01"));
						
						}
						else if(request.Error.Message == "not_enough_material_players"){
							UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("common_notEnoughMaterialCharacter_popup_desc"));
						}
					}
				}
			} finally {
				// Clears the popup's Loading flag when the coroutine finishes or is disposed,
				// whatever the request's outcome.
				Loading = false;
			}
		}
	}
}
