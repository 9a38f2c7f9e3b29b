/*
 * Shows the large card popup for a baseball player, in one of three modes: Origin for a card
 * template with no owned player, Player for an owned player with lock, release and limit-break
 * buttons, and ReadOnly for viewing only. Each Open overload sets the player/origin, mode, face
 * and ability tab, then calls SetInfo, which toggles the frame buttons and routes to a
 * mode-specific renderer for the front or back face. The back face draws profile, growth types,
 * level, experience, limit break, skill slots and abilities, and most of it reads the shared
 * origin field, so origin must be assigned before the back is drawn. OnEnableLayer then decides
 * whether skill slots open tooltips while held or full info/equip popups when clicked, and the
 * popup flag is shared by both tooltip handlers.
 */
using UnityEngine;
using System.Collections;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.Http;
using HRBall.View;
using System.Collections.Generic;
using System.Linq;
using HRBall.DataModel;

namespace HRBall.Popup {
	public partial class PlayerBigCardPopup : NGUIPopup {

        /// <summary>
        /// Selects which ability set SetAbility shows: Default reads origin.defaultAbility, Finial
        /// reads player.currentAbility and so needs a player.
        /// </summary>
        protected enum AbilityToggleType {
            Default,
            Finial
        }

        /// <summary>
        /// Set by whichever Open overload was called; SetInfo and OnEnableLayer branch on it.
        /// </summary>
        protected enum BigCardPopupType {
            Player,
            Origin,
            ReadOnly
        }

        /// <summary>
        /// Which face SetInfo draws; OnClickTurnBtn flips it and redraws.
        /// </summary>
        protected enum BigCardViewType {
            Front,
            Back
        }

        protected AbilityToggleType abilityToggleType;
        protected Player player;
		protected PlayerOrigin origin;
		/// <summary>
		/// Starts as Origin, but every Open overload assigns it explicitly before SetInfo runs.
		/// </summary>
		protected BigCardPopupType type = BigCardPopupType.Origin;
		protected BigCardViewType viewType;
		/// <summary>
		/// Passed in by Open(Player); SetReleaseBtnState uses it to force the release button off
		/// for UnreleasableBigCard.
		/// </summary>
		protected Components.PlayerRenderer.LongPressActions longPressAction;
		protected long[] idList = new long[1];
		/// <summary>
		/// True while a skill tooltip opened by OnPressMainSkill or OnPressSubSkill is showing, so
		/// a release closes it and a second press cannot open another.
		/// </summary>
		private bool popup;

		/// <summary>
		/// Wires the frame and back-face buttons once; skill slot handlers are wired separately on
		/// each enable because they depend on mode and ownership.
		/// </summary>
		protected override void OnFirstShow() {
			base.OnFirstShow();

			// Player
			EventDelegate.Add(Find<UIButton>("Frame/LockBtn").onClick, OnClickLockBtn);
			EventDelegate.Add(Find<UIButton>("Frame/ReleaseBtn").onClick, OnClickReleaseBtn);
			EventDelegate.Add(Find<UIButton>("Frame/LimitBreakBtn").onClick, OnClickLimitBreakBtn);
			EventDelegate.Add(Find<UIButton>("Frame/TurnBtn").onClick, OnClickTurnBtn);
			
			// Origin
			EventDelegate.Add(Find<UIButton>("Frame/OriginCloseBtn").onClick, OnClickOriginCloseBtn);

			EventDelegate.Add(Find<UIButton>("Back/Info/RecordBtn").onClick, OnClickRecordBtn);
			EventDelegate.Add(Find<UIButton>("Back/Info/CombinationSkillBtn").onClick, OnClickCombinationSkillBtn);
			EventDelegate.Add(Find<UIButton>("Back/Info/DefaultAbilityBtn").onClick, OnClickDefaultAbilityBtn);
			EventDelegate.Add(Find<UIButton>("Back/Info/FinialAbilityBtn").onClick, OnClickFinialAbilityBtn);
		}

		/// <summary>
		/// During the tutorial, queues guide messages and makes the turn button the required touch
		/// target.
		/// </summary>
		protected override void OnShow() {
			if (TutorialPopup.IsActive) {
				TutorialPopup popup = UIManager.Instance.Popup<TutorialPopup>();
				popup.AddMent("navi_03", "tutorial_scenario_teamSelect06", true);
				popup.AddMent("navi_03", "tutorial_scenario_teamSelect06_1", true);
				popup.AddMent("navi_02", "tutorial_scenario_teamSelect06_2", true);
				popup.AddMent("navi_03", "tutorial_scenario_teamSelect07", true);
				popup.AddMent("navi_02", "tutorial_scenario_teamSelect07_1", true);
				popup.AddTouch(Find<BoxCollider>("Frame/TurnBtn"));
				popup.AddEnd();
			}
		}

		/// <summary>
		/// With no player (Origin mode) no slot handlers are wired, so the disabled slots stay
		/// inert.
		/// </summary>
		protected override void OnEnableLayer() {
            base.OnEnableLayer();
            if (player != null) {
                EventDelegate ed;
                // ReadOnly cards and players that are not the user's or are in a trade state get
                // press-and-hold tooltips only; the click handlers are removed by matching method
                // name.
                if (type == BigCardPopupType.ReadOnly) {
                    for (int i = 0; i < 5; i++) {
                        Find<DataHolder>("Back/Info/MainSkill/Slot_{0}", i).OnEvent.Add(new DataEvents() {
                            OnPress = OnPressMainSkill
                        });
                        ed = new EventDelegate(this, "OnClickMainSkillSlot");
                        EventDelegate.Remove(Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).onClick, ed);
                    }
                    for (int i = 1; i <= 5; i++) {
                        Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).OnEvent.Add(new DataEvents() {
                            OnPress = OnPressSubSkill
                        });
                        ed = new EventDelegate(this, "OnClickSubSkillSlot");
                        EventDelegate.Remove(Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).onClick, ed);
                    }
                }
                else {
                    // Owned players outside a trade state get click handlers that open the info or
                    // equip popups.
                    if (player.IsMyPlayer && player.status != PlayerStatus.TRADE_CONFIRM_WAIT && player.status != PlayerStatus.TRADE_REGISTERED) {
                        // Anonymous owned players keep main skills as tooltips only, while
                        // sub-skill slots still become clickable.
                        if (player.PlayerOrigin.IsAnonymous) {
                            for (int i = 0; i < 5; i++) {
                                Find<DataHolder>("Back/Info/MainSkill/Slot_{0}", i).OnEvent.Add(new DataEvents() {
                                    OnPress = OnPressMainSkill
                                });
                                ed = new EventDelegate(this, "OnClickMainSkillSlot");
                                EventDelegate.Remove(Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).onClick, ed);
                            }
                            // EventDelegate binds by method name through reflection, so renaming
                            // OnClickMainSkillSlot or OnClickSubSkillSlot silently breaks these
                            // bindings.
                            ed = new EventDelegate(this, "OnClickSubSkillSlot");
                            for (int i = 1; i <= 5; i++) {
                                // The slot number is stored as the delegate's first argument so
                                // the same handler knows which slot was clicked; sub slots are
                                // numbered 1 to 5.
                                ed.parameters[0] = new EventDelegate.Parameter();
                                ed.parameters[0].value = i;
                                EventDelegate.Add(Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).onClick, ed);
                                // Replacing the event list drops any press tooltip handler added
                                // earlier, so click and tooltip do not both fire.
                                Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).OnEvent = new List<DataEvents>();
                            }
                        }
                        else {
                            ed = new EventDelegate(this, "OnClickMainSkillSlot");
                            for (int i = 0; i < 5; i++) {
                                ed.parameters[0] = new EventDelegate.Parameter();
                                ed.parameters[0].value = i;
                                EventDelegate.Add(Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).onClick, ed);
                                Find<DataHolder>("Back/Info/MainSkill/Slot_{0}", i).OnEvent = new List<DataEvents>();
                            }
                            ed = new EventDelegate(this, "OnClickSubSkillSlot");
                            for (int i = 1; i <= 5; i++) {
                                ed.parameters[0] = new EventDelegate.Parameter();
                                ed.parameters[0].value = i;
                                EventDelegate.Add(Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).onClick, ed);
                                Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).OnEvent = new List<DataEvents>();
                            }
                        }
                    }
                    else {
                        for (int i = 0; i < 5; i++) {
                            Find<DataHolder>("Back/Info/MainSkill/Slot_{0}", i).OnEvent.Add(new DataEvents() {
                                OnPress = OnPressMainSkill
                            });
                            ed = new EventDelegate(this, "OnClickMainSkillSlot");
                            EventDelegate.Remove(Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).onClick, ed);
                        }
                        for (int i = 1; i <= 5; i++) {
                            Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).OnEvent.Add(new DataEvents() {
                                OnPress = OnPressSubSkill
                            });
                            ed = new EventDelegate(this, "OnClickSubSkillSlot");
                            EventDelegate.Remove(Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).onClick, ed);
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Records the player and starts fetching its big card image into the default texture cache
        /// ahead of showing the popup.
        /// </summary>
        public void AlreadyDownload(Player player) {
            this.player = player;
            // The URL is CDN base + asset path + "/playerBigCards/" + origin id + ".jpg", e.g.
            // origin 1234 gives ".../playerBigCards/1234.jpg".
            var url = string.Format("{0}{1}/playerBigCards/{2}.jpg", BuildPhaseSetting.Instance.cdnUrl, BuildPhaseSetting.Instance.assetPath, player.playerOriginId);
            Valvador.Cache.TextureCache.DefaultCache.Download(url, 1);
        }

        /// <summary>
        /// Origin mode reads origin, while Player and ReadOnly read player.PlayerOrigin, so the
        /// matching field must be set before this is called.
        /// </summary>
        protected virtual void SetInfo() {
			switch (type) {
			case BigCardPopupType.Origin:
				Find("Frame/ReleaseBtn").SetActive(false);
                Find("Frame/ImpossibleTrade").SetActive(false);
				Find("Frame/LockBtn").SetActive(false);
				Find("Frame/LimitBreakBtn").SetActive(false);
				Find("Frame/Close").SetActive(false);
				Find("Frame/OriginCloseBtn").SetActive(true);
				Find<EffectManager>("Frame/NewEffect").Set(false);
				Find("Frame/ReadOnlyCloseBtn").SetActive(false);
				// Only Origin and ReadOnly hide the ImpossibleTrade mark; Player mode shows it
				// when the player is not tradable.
				Find("Frame/Anonymous").SetActive(origin.IsAnonymous);
				
				SetInfoOrigin();
				break;
			case BigCardPopupType.Player:
				Find("Frame/OriginCloseBtn").SetActive(false);
				Find("Frame/Close").SetActive(true);
				Find<EffectManager>("Frame/NewEffect").Set(false);
				Find("Frame/ReadOnlyCloseBtn").SetActive(false);
				Find("Frame/LockBtn").SetActive(true);
				Find("Frame/LimitBreakBtn").SetActive(true);
				Find("Frame/ReleaseBtn").SetActive(true);
				Find("Frame/Anonymous").SetActive(player.PlayerOrigin.IsAnonymous);
				Find("Frame/ImpossibleTrade").SetActive(!player.tradable);

                SetCommonStatePlayerType();
				SetInfoPlayer();
				break;
			case BigCardPopupType.ReadOnly:
                Find("Frame/ImpossibleTrade").SetActive(false);
				Find("Frame/OriginCloseBtn").SetActive(false);
				Find("Frame/LimitBreakBtn").SetActive(false);
				Find("Frame/LockBtn").SetActive(false);
				Find("Frame/Close").SetActive(false);
				Find("Frame/ReleaseBtn").SetActive(false);
				Find("Frame/ReadOnlyCloseBtn").SetActive(true);
				Find("Frame/Anonymous").SetActive(player.PlayerOrigin.IsAnonymous);

				SetInfoReadOnly();
				break;
			}
			
			// 스킬 획득시 효과음, 이펙트
			if (Find("Back/Info/SubSkill/Slot_1/Effect") != null) {
				// Equip effects on sub-skill slots 1 to 5 are switched off on every redraw;
				// EquipEffectPlay turns one back on when needed.
				Find("Back/Info/SubSkill/Slot_1/Effect").SetActive(false);
			}
			if (Find("Back/Info/SubSkill/Slot_2/Effect") != null) {
				Find("Back/Info/SubSkill/Slot_2/Effect").SetActive(false);
			}
			if (Find("Back/Info/SubSkill/Slot_3/Effect") != null) {
				Find("Back/Info/SubSkill/Slot_3/Effect").SetActive(false);
			}
			if (Find("Back/Info/SubSkill/Slot_4/Effect") != null) {
				Find("Back/Info/SubSkill/Slot_4/Effect").SetActive(false);
			}
			if (Find("Back/Info/SubSkill/Slot_5/Effect") != null) {
				Find("Back/Info/SubSkill/Slot_5/Effect").SetActive(false);
			}
		}

        /// <summary>
        /// The lock label names the action the button will take, so a locked player shows the
        /// unlock text.
        /// </summary>
        protected virtual void SetCommonStatePlayerType() {
            if(player.locked)
                Find<UILabel>("Frame/LockBtn/Label").text = Localization.Get("common_button_lockOff");
            else
                Find<UILabel>("Frame/LockBtn/Label").text = Localization.Get("common_button_lockOn");
        }

		/// <summary>
		/// Front and Back are exclusive; only one face object is active at a time.
		/// </summary>
		protected void SetFrontInfo() {
			Find("Front").SetActive(true);
			Find("Back").SetActive(false);
		}
		
		/// <summary>
		/// isMyPlayer lets the owner see back number, age and debut of an anonymous player that
		/// others see as "-".
		/// </summary>
		protected void SetBackInfo(bool isMyPlayer) {
			Find("Front").SetActive(false);
			Find("Back").SetActive(true);
			
			// The grade text has spaces stripped to build the sprite name, so a grade text "Super
			// Star" would map to "grade_fullname_SuperStar".
			Find<UISprite>("Back/Info/Grade").spriteName = string.Format("grade_fullname_{0}", PlayerGradeUtils.GetText(origin.grade).Replace(" ", string.Empty));
			SpriteStyles.SmallTeamLogo(Find<UISprite>("Back/Info/Logo"), origin.teamOrigin);
			Find<UILabel>("Back/Info/Name").text = origin.DisplayName;
			// Back number is shown unless the origin is anonymous and the card is not the viewer's
			// own.
			Find<UILabel>("Back/Info/BackNumber").text = ((origin.IsAnonymous && !isMyPlayer) == false) ? origin.backNumber : "-";
			Find<UILabel>("Back/Info/Hand").text = ToLocalizedStringPitchHand(origin.pitchHand) + ToLocalizedStringHitHand(origin.hitHand);
			Find<UILabel>("Back/Info/Position").text = ToLocalizedStringPosition(origin);
			// Both age and debut are replaced by "-" under the same anonymous rule, keeping the
			// same localized format.
			Find<UILabel>("Back/Info/Years").text = ((origin.IsAnonymous && !isMyPlayer) == false) 
				? string.Format(Localization.Get("bigCard_text12"), origin.age, origin.debut) : string.Format(Localization.Get("bigCard_text12"), "-", "-");
		}
		
		/// <summary>
		/// Main skill slots are indexed 0 to 4 and map directly onto player.mainSkills; slots past
		/// the list end get null data and a hidden icon.
		/// </summary>
		protected void SetMainSkillSlot() {
			SetMainSkillSlotEnableState();
            for (int i = 0; i < 5; i++) {
				// 보유한 메인스킬 정보 표시
				if (player != null && i < player.mainSkills.Count) {
					// The DataHolder keeps the skill so OnPressMainSkill can read it back from the
					// slot.
					Find<DataHolder>("Back/Info/MainSkill/Slot_{0}", i).Data = player.mainSkills[i] as object;
					Find("Back/Info/MainSkill/Slot_{0}/Icon", i).SetActive(true);
					Find<UISprite>("Back/Info/MainSkill/Slot_{0}/Icon", i).spriteName = I18nUtils.GetMainSkillIconName(player.mainSkills[i].id);
				} else {
					Find<DataHolder>("Back/Info/MainSkill/Slot_{0}", i).Data = null;
					Find("Back/Info/MainSkill/Slot_{0}/Icon", i).SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// A main slot is clickable only when it holds a skill; with no player (Origin mode) all
		/// five are disabled.
		/// </summary>
		protected void SetMainSkillSlotEnableState() {
			for (int i = 0; i < 5; i++) {
				if (player != null) {
					if (i < player.mainSkills.Count) {
                        Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).isEnabled = true;
					} else {
                        Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).isEnabled = false;
					}
				} else {
                    Find<UIButton>("Back/Info/MainSkill/Slot_{0}", i).isEnabled = false;
				}
			}
		}
		
		/// <summary>
		/// Sub skills are matched by their slot field rather than list position, and only slots 1
		/// to the grade's slot count are filled.
		/// </summary>
		protected virtual void SetSubSkillSlot() {
			SetSubSkillSlotEnableState();
			for (int i = 1; i <= 5; i++) {
				// 보유한 서브스킬 정보 표시
				if (i <= PlayerGradeUtils.GetSubSkillSlot(origin.grade) && player != null && player.subSkillTypes.Count > 0) {
					// Data is cleared first so a slot whose skill is no longer present shows
					// empty.
					Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).Data = null;
					// Non-matching skills hide the icon before the loop breaks on a match, so the
					// icon ends active only if some skill has this slot number.
					foreach (SubSkill subSkill in player.subSkillTypes) {
						if(i == subSkill.slot) {
							Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).Data = subSkill as object;
							Find("Back/Info/SubSkill/Slot_{0}/Icon", i).SetActive(true);
							Find("Back/Info/SubSkill/Slot_{0}/Extend", i).SetActive(false);
							Find<UISprite>("Back/Info/SubSkill/Slot_{0}/Icon", i).spriteName = I18nUtils.GetSubSkillIconName(subSkill.id);
							break;
						}
						else
							Find("Back/Info/SubSkill/Slot_{0}/Icon", i).SetActive(false);
					}
				} else { 
					// Slots beyond the grade limit, a missing player or an empty list all end with
					// no data and no icon.
					Find<DataHolder>("Back/Info/SubSkill/Slot_{0}", i).Data = null;
					Find("Back/Info/SubSkill/Slot_{0}/Icon", i).SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// For a grade allowing 3 slots and a player with 1 sub skill: slot 1 is enabled, slots 2
		/// and 3 are enabled with the Extend mark, slots 4 and 5 are disabled.
		/// </summary>
		protected virtual void SetSubSkillSlotEnableState() {
			for (int i = 1; i <= 5; i++) {
				if (player != null) {
					// Slots past the grade's sub-skill slot count are disabled regardless of how
					// many skills the player has.
					if (i <= PlayerGradeUtils.GetSubSkillSlot(origin.grade)) {
                        // This compares the slot number with the skill count, not with slot
                        // fields; SetSubSkillSlot later hides Extend on slots that actually hold a
                        // skill.
                        if (i <= player.subSkillTypes.Count) {
                            Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).isEnabled = true;

                            if (player.IsMyPlayer && player.status != PlayerStatus.TRADE_CONFIRM_WAIT && player.status != PlayerStatus.TRADE_REGISTERED) {
                                Find("Back/Info/SubSkill/Slot_{0}/Extend", i).SetActive(true);
                            }
                            else {
                                Find("Back/Info/SubSkill/Slot_{0}/Extend", i).SetActive(false);
                            }
                        }
                        else {
							// Open slots within the grade limit stay enabled so a click reaches
							// OnClickSubSkillSlot, which opens the equip popup.
							Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).isEnabled = true;
							Find("Back/Info/SubSkill/Slot_{0}/Extend", i).SetActive(true);
						}
					} else {
						Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).isEnabled = false;
						Find("Back/Info/SubSkill/Slot_{0}/Extend", i).SetActive(false);
					}
				} else {
					Find<UIButton>("Back/Info/SubSkill/Slot_{0}", i).isEnabled = false;
					Find("Back/Info/SubSkill/Slot_{0}/Extend", i).SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// The selected tab gets the Select mark, blue label and a disabled button so it cannot be
		/// chosen again; the other tab is gray and enabled.
		/// </summary>
		protected void SetAbilityInfo() {
			switch (abilityToggleType) {
			case AbilityToggleType.Default:
				Find("Back/Info/DefaultAbilityBtn/Select").SetActive(true);
				Find("Back/Info/FinialAbilityBtn/Select").SetActive(false);
				Find<UILabel>("Back/Info/DefaultAbilityBtn/Label").color = new Color32(0, 174, 255, 255);
				Find<UILabel>("Back/Info/FinialAbilityBtn/Label").color = new Color32(180, 180, 180, 255);
				
				// Without a player the Finial tab stays disabled too, since its values come from
				// player.currentAbility.
				if (player != null) {
					Find<UIButton>("Back/Info/DefaultAbilityBtn").isEnabled = false;
					Find<UIButton>("Back/Info/FinialAbilityBtn").isEnabled = true;
				} else {
					Find<UIButton>("Back/Info/DefaultAbilityBtn").isEnabled = false;
					Find<UIButton>("Back/Info/FinialAbilityBtn").isEnabled = false;
				}
				
				SetAbility(true);
				break;
			case AbilityToggleType.Finial:
				Find("Back/Info/DefaultAbilityBtn/Select").SetActive(false);
				Find("Back/Info/FinialAbilityBtn/Select").SetActive(true);
				Find<UILabel>("Back/Info/DefaultAbilityBtn/Label").color = new Color32(180, 180, 180, 255);
				Find<UILabel>("Back/Info/FinialAbilityBtn/Label").color = new Color32(0, 174, 255, 255);
				Find<UIButton>("Back/Info/DefaultAbilityBtn").isEnabled = true;
				Find<UIButton>("Back/Info/FinialAbilityBtn").isEnabled = false;
				
				SetAbility(false);
				break;
			}
		}
		
		/// <summary>
		/// Fills five label/value rows using the ability order for the origin's main position.
		/// </summary>
		protected void SetAbility(bool isDefault) {
			GameObject abilityInfo = Find("Back/Info/Ability");
            PlayerAbility ability = null;
            // Finial reads player.currentAbility, so it must only be reached when player is set.
            if (isDefault) {
                ability = origin.defaultAbility;
            } else {
                ability = player.currentAbility;
            }

			int value;
			// Only the first five entries of the ordered ability list are shown; the list must
			// hold at least five.
			PlayerAbilityType[] orderAbilities = PlayerAbilityTypeUtils.AllAbilities(origin.mainPosition);
			for (int i = 0; i < 5; i++) {
				value = PlayerAbilityTypeUtils.GetValue(orderAbilities[i], ability);
				
				abilityInfo.Find<UILabel>("Label_{0}", i).text = I18nUtils.ToLocalizedString(orderAbilities[i]);
				abilityInfo.Find<UILabel>("Value_{0}", i).text = value.ToString();
			}
		}
		
		/// <summary>
		/// Returns null for any hand not listed; concatenating null in C# yields an empty string,
		/// so the hand label just omits that part.
		/// </summary>
		protected string ToLocalizedStringPitchHand(PitchHand pitchHand) {
			switch (pitchHand) {
			case PitchHand.LEFT:
				return Localization.Get("common_leftpitcher");
			case PitchHand.RIGHT:
				return Localization.Get("common_rightpitcher");
			}
			return null;
		}

		protected string ToLocalizedStringHitHand(HitHand hitHand) {
			switch (hitHand) {
			case HitHand.LEFT:
				return Localization.Get("common_leftHitter");
			case HitHand.RIGHT:
				return Localization.Get("common_rightHitter");
			case HitHand.SWITCH:
				return Localization.Get("common_switchHitter");
			}
			return null;
		}

		/// <summary>
		/// With a sub position the result is "main,sub" and the flag passed is true for both; a
		/// single position passes false.
		/// </summary>
		protected string ToLocalizedStringPosition(PlayerOrigin origin) {
			if (origin.subPosition.HasValue == true) {
				return I18nUtils.ToLocalizedString(origin.mainPosition, true) + "," + I18nUtils.ToLocalizedString(origin.subPosition.Value, true);
		    } else {
		        return I18nUtils.ToLocalizedString(origin.mainPosition, false);
		    }
		}

		/// <summary>
		/// Reloads the player from the shared player list by id and redraws the whole card.
		/// </summary>
		private void OnSyncPlayers() {
			player = CommonData.FindPlayer(player.id);
			SetInfo();
		}

		// Main Skill에 Press 이벤트가 발생하면 호출된다
		protected void OnPressMainSkill(DataEventSource dataBinder, bool pressed) {
			// The event source is the slot's DataHolder, whose Data was set by SetMainSkillSlot.
			DataHolder holder = dataBinder as DataHolder;
			MainSkill data = holder.Data as MainSkill;
			
			// An empty slot (null data) opens nothing and leaves popup false, so the later release
			// does nothing either.
			if (pressed && popup == false) {
				if (data != null) {
					UIManager.Instance.Popup<PlayerMainSkillPopup>().Open(data, holder.GetComponent<UIWidget>());
					popup = true;
				}
			} else if (pressed == false && popup) {
				// The release closes the tooltip opened by the press and clears the shared flag.
				UIManager.Instance.Popup<PlayerMainSkillPopup>().Close();
				popup = false;
			}
		}

		// Sub Skill에 Press 이벤트가 발생하면 호출된다
		protected void OnPressSubSkill(DataEventSource dataBinder, bool pressed) {
			// Same press/release tooltip logic as OnPressMainSkill, sharing the popup flag so only
			// one skill tooltip is open at once.
			DataHolder holder = dataBinder as DataHolder;
			SubSkill data = holder.Data as SubSkill;
			
			if (pressed && popup == false) {
				if (data != null) {
					UIManager.Instance.Popup<PlayerSubSkillPopup>().Open(data, holder.GetComponent<UIWidget>());
					popup = true;
				}
			} else if (pressed == false && popup) {
				UIManager.Instance.Popup<PlayerSubSkillPopup>().Close();
				popup = false;
			}
		}
		
		/// <summary>
		/// Opens the record popup for the origin, which exists in every mode once SetInfo has run.
		/// </summary>
		protected virtual void OnClickRecordBtn() {
			PlayerOriginRecordPopup.Open(origin);
		}
		
		/// <summary>
		/// Toggles the face and redraws everything through SetInfo, not just the face objects.
		/// </summary>
		protected virtual void OnClickTurnBtn() {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_TURN");

			if (viewType == BigCardViewType.Front) {
				viewType = BigCardViewType.Back;
			} else if (viewType == BigCardViewType.Back) {
				viewType = BigCardViewType.Front;
			}
			
			SetInfo();
		}
		
		protected void OnClickOriginCloseBtn() {
			Close();
		}
		
		protected void OnClickCombinationSkillBtn() {
			UIManager.Instance.Popup<PlayerBigCardComboSkillPopup>().Open(origin);
		}
		
		/// <summary>
		/// Switching tabs plays a sound and redraws the tab state and ability values.
		/// </summary>
		protected void OnClickDefaultAbilityBtn() {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_ABILITY_CHECK_BTN");

        	abilityToggleType = AbilityToggleType.Default;
			SetAbilityInfo();
		}
		
		protected void OnClickFinialAbilityBtn() {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_ABILITY_CHECK_BTN");

			abilityToggleType = AbilityToggleType.Finial;
			SetAbilityInfo();
		}
		
		// 메인스킬 슬롯을 눌렸을때
		private void OnClickMainSkillSlot(int index) {
			// index is the 0-to-4 value bound in OnEnableLayer; slots past the skill count are
			// disabled by SetMainSkillSlotEnableState.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01");

			UIManager.Instance.Popup<MainSkillInfoPopup>().Open(player.mainSkills[index], player);
		}
		
		// 서브스킬 슬롯을 눌렸을때
		private void OnClickSubSkillSlot(int slotNum) {
			// slotNum is the 1-to-5 value bound in OnEnableLayer and is compared with each sub
			// skill's slot field.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_01");

			// 슬롯정보
			if (player.subSkillTypes != null) {
				// A filled slot opens the skill info popup; an empty slot or a null list opens the
				// equip popup for that slot instead.
				var subSkillSlot = player.subSkillTypes.Find(p => p.slot == slotNum);
				if (subSkillSlot != null) {
					UIManager.Instance.Popup<SubSkillInfoPopup>().Open(player, subSkillSlot, false);
				} else {
					SubSkillEquipPopup.Open(player, slotNum);
				}
			} else {
				SubSkillEquipPopup.Open(player, slotNum);
			}
		}
		
		// 진화시키기 전 장착에 연출이 있을때 호출된다
		private void EquipEffectPlay(int slotNum) {
			// Enables the equip effect on one sub slot; the next SetInfo turns it off again.
			Find<EffectManager>("Back/Info/SubSkill/Slot_{0}/Effect", slotNum).Set(true);
		}
		
		/// <summary>
		/// Origin mode clears player, so every later step reads only origin and skill slots and the
		/// Finial tab end up disabled.
		/// </summary>
		public PopupState Open(PlayerOrigin origin) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_POP_BIG");

			this.player = null;
			this.origin = origin;
			this.viewType = BigCardViewType.Front;
			this.type = BigCardPopupType.Origin;
			this.abilityToggleType = AbilityToggleType.Default;
			
			// SetInfo must run before ShowLayer so the layer's enable handling sees the mode and
			// player already set.
			SetInfo();

            ShowLayer();
			return state;
		}
		
		/// <summary>
		/// After drawing the face, exactly one child of Effect is activated, chosen by the name the
		/// grade maps to.
		/// </summary>
		protected void SetInfoOrigin() {
			switch (viewType) {
			case BigCardViewType.Front:
				SetFrontInfo_Origin();
				break;
			case BigCardViewType.Back:
				SetBackInfo_Origin();
				break;
			}
			
			// All grade effects are hidden first so a previous card's effect does not stay on.
			for (int i = 0; i < Find<Transform>("Effect").childCount; i++) {
				Find<Transform>("Effect").GetChild(i).gameObject.SetActive(false);
			}
			Find("Effect/{0}", PlayerGradeUtils.GetEffectGrade(origin.grade)).SetActive(true);
		}
		
		/// <summary>
		/// Origin mode draws the front texture from the origin itself, since there is no player.
		/// </summary>
		private void SetFrontInfo_Origin() {
			if (origin == null) {
				Debug.LogError("origin == null");
				return;
			}
			
			SetFrontInfo();
			TextureStyles.LargePlayerCard(Find<UITexture>("Front/Card"), origin);
		}
		
		/// <summary>
		/// Passes false as ownership, so anonymous origins always show "-" for back number and
		/// years here.
		/// </summary>
		private void SetBackInfo_Origin() {
			if (origin == null) {
				Debug.LogError("origin == null");
				return;
			}
			
			SetBackInfo(false);
			// Up to three growth candidates are shown; unused slots get a blank label and the
			// plain background sprite.
			for (int i = 0; i < 3; i++) {
				if (i < origin.playerGrowthCandidateTypes.Length) {
					Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).text = I18nUtils.GetAbilityNameFromGrowthType(origin.playerGrowthCandidateTypes[i]);
				} else {
					Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).text = string.Empty;
					Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "table_blue_2";
				}
			}
			
			// A template shows level 1 out of the grade's maximum, with the maximum wrapped in an
			// NGUI color tag and "[-]" ending the color.
			Find<UILabel>("Back/Info/Level").text = "Lv." + "1" + "/" + "[00c8ff]" + PlayerGradeUtils.GetMaxLevel(origin.grade) + "[-]";
			// The experience gauge shows "0/0" and an empty slider because a template has no
			// experience.
			Find<UILabel>("Back/Info/Gauge/Label").text = "0" + "/" +"[00c8ff]" + "0" + "[-]";
			Find<UISlider>("Back/Info/Gauge").value = 0;
			// Gray label and "(" then the count (0 here), then a blue "/max)" where max is the
			// grade's limit break count from property data.
			Find<UILabel>("Back/Info/LimitBreak").text = "[B4B4B4FF]" + Localization.Get("bigCard_text03") + "(" + "[-]" +0  + "[00B0FFFF]" + "/" + CommonData.propertyData.limitbreakMaterialForm[origin.grade].maxLimitCount + ")" ;
			
			// With player null these disable every skill slot and leave the ability tab on Default
			// values.
			SetMainSkillSlot();
			SetSubSkillSlot();
			SetAbilityInfo();
		}
		
		/// <summary>
		/// Player mode opens on the front face with the Finial tab, so current abilities show first
		/// when the card is turned.
		/// </summary>
		public PopupState Open(Player player, Components.PlayerRenderer.LongPressActions longPressAction = Components.PlayerRenderer.LongPressActions.BigCard) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_POP_BIG");

			this.player = player;
			this.longPressAction = longPressAction;
			this.viewType = BigCardViewType.Front;
			this.type = BigCardPopupType.Player;
			this.abilityToggleType = AbilityToggleType.Finial;
			// Records the player's id in the single-entry idList.
			this.idList[0] = player.id;
			
			SetInfo();
            ShowLayer();
			return state;
		}
		
		protected void SetInfoPlayer() {
			// Player
			if (player != null) {
				// origin must be set here because the back face, growth types, sub-skill slots and
				// abilities all read origin.
				origin = player.PlayerOrigin;

                // Same lock label rule as SetCommonStatePlayerType, applied whenever the player
                // view redraws.
                if (player.locked)
                    Find<UILabel>("Frame/LockBtn/Label").text = Localization.Get("common_button_lockOff");
                else
                    Find<UILabel>("Frame/LockBtn/Label").text = Localization.Get("common_button_lockOn");
				
				SetReleaseBtnState();
			}

			// Limit break effect and button are both on only when the player can currently be
			// limit broken.
			Find<EffectManager>("Frame/LimitBreakBtn").Set(player.IsLimitBreakable);
			Find<UIButton>("Frame/LimitBreakBtn").IsEnabled(player.IsLimitBreakable);
			// Locking is blocked while the player is in a trade state or is not in the shared
			// player list.
			Find<UIButton>("Frame/LockBtn").IsEnabled(player.status != PlayerStatus.TRADE_REGISTERED && player.status != PlayerStatus.TRADE_CONFIRM_WAIT && CommonData.FindPlayer(player.id) != null);

			switch (viewType) {
			case BigCardViewType.Front:
				SetFrontInfo_Player();
				break;
			case BigCardViewType.Back:
				SetBackInfo_Player();
				break;
			}
			
			// Effect
			for (int i = 0; i < Find<Transform>("Effect").childCount; i++) {
				// Clears every grade effect before enabling the one for this player's grade.
				Find<Transform>("Effect").GetChild(i).gameObject.SetActive(false);
			}
			Find("Effect/{0}", PlayerGradeUtils.GetEffectGrade(player.PlayerOrigin.grade)).SetActive(true);
		}
		
		/// <summary>
		/// Player mode draws the front texture from the player rather than the origin.
		/// </summary>
		protected void SetFrontInfo_Player() {
			if (player == null) {
				Debug.LogError("player == null");
				return;
			}
			
			SetFrontInfo();
			TextureStyles.LargePlayerCard(Find<UITexture>("Front/Card"), player);
		}
		
		protected void SetBackInfo_Player() {
			if (player == null) {
				Debug.LogError("player == null");
				return;

			}
			
			// Ownership comes from the player, so owners see anonymous details that others cannot.
			SetBackInfo(player.IsMyPlayer);
			for (int i = 0; i < 3; i++) {
				if (i < origin.playerGrowthCandidateTypes.Length) {
					Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).text = I18nUtils.GetAbilityNameFromGrowthType(origin.playerGrowthCandidateTypes[i]);

					// The player's chosen growth type gets the highlight sprite, white text and
					// blue outline; the others are plain and gray.
					if (player.growthType == origin.playerGrowthCandidateTypes[i]) {
                        Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "buff_hitter_bg";
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).color = new Color32(255, 255, 255, 255);
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).effectStyle = UILabel.Effect.Outline;
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).effectColor = new Color32(48, 200, 255, 255);
					} else {
						Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "table_blue_2";
						Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).effectStyle = UILabel.Effect.None; 
						Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).color = new Color32(180, 180, 180, 255);
					}
				} else {
					Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).text = string.Empty;
					Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "table_blue_2";
				}
			}
			
			// Overrides the name SetBackInfo wrote from origin with the player's own display name.
			Find<UILabel>("Back/Info/Name").text = player.DisplayName;
			Find<UILabel>("Back/Info/Level").text = "Lv." + player.level + "/" + "[00c8ff]" + player.maxLevel + "[-]";
			Find<UILabel>("Back/Info/Gauge/Label").text = player.currentExp + "/" + "[00c8ff]" + player.needExp + "[-]";
			// Slider fill is currentExp / needExp, e.g. 30 / 120 = 0.25; a needExp of 0 makes the
			// float division give Infinity or NaN instead of throwing.
			Find<UISlider>("Back/Info/Gauge").value = (float)player.currentExp / (float)player.needExp;
			// Same limit break label as the origin view, but with the player's limit pass count in
			// place of 0.
			Find<UILabel>("Back/Info/LimitBreak").text = "[B4B4B4FF]" + Localization.Get("bigCard_text03") + "(" + "[-]" + player.limitPassCount + "[00B0FFFF]" + "/" + CommonData.propertyData.limitbreakMaterialForm[origin.grade].maxLimitCount + ")" ;
			
			// With a player these enable slots by skill count and show the Finial ability values
			// by default.
			SetMainSkillSlot();
			SetSubSkillSlot();
			SetAbilityInfo();
		}
		
		/// <summary>
		/// Releasing is disabled both when the opener asked for UnreleasableBigCard and when the
		/// player reports it cannot be released.
		/// </summary>
		private void SetReleaseBtnState() {
			if (longPressAction == Components.PlayerRenderer.LongPressActions.UnreleasableBigCard) {
				Find<UIButton>("Frame/ReleaseBtn").isEnabled = false;
                Find<UILabel>("Frame/ReleaseBtn/Label").ButtonGrayed3(isEnable: false);
			} else {
				if (player.IsReleasable) {
					Find<UIButton>("Frame/ReleaseBtn").isEnabled = true;
					Find<UILabel>("Frame/ReleaseBtn/Label").ButtonGrayed3(isEnable: true);
				} else {
					Find<UIButton>("Frame/ReleaseBtn").isEnabled = false;
					Find<UILabel>("Frame/ReleaseBtn/Label").ButtonGrayed3(isEnable: false);
				}
			}
		}
		
		private void OnClickLockBtn() {
			// The coroutine is started by name, so renaming the Lock method breaks this call
			// without a compile error.
			StartCoroutine("Lock");
		}

		/// <summary>
		/// Hands the player to the inventory release popup as a one-item list and closes this card.
		/// </summary>
		private void OnClickReleaseBtn() {
			List<Player> idList = new List<Player>();
			idList.Add(player);
			UIManager.Instance.Popup<InventoryPlayerPopup>().Open(idList, InventoryPlayerPopup.MenuType.Release);
			Close();
		}
		
		private void OnClickLimitBreakBtn() {
			// When this tutorial trigger is in the user's list, other popups are hidden and the
			// inventory limit break tab opens instead of the limit break popup.
			if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.PLAYER_LIMIT_PASS)) {
				// Popups are compared by GameObject name so this card is not hidden before it
				// closes itself.
				UIManager.Instance.CurrentPopups.ForEach(p => {
					if (p.name != this.name) {
						p.HideLayer();
					}
				});
				
				UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.LimitBreak);
				Close();
			} else {
				UIManager.Instance.Popup<LimitBreakPopup>().Open(player);
			}
		}

		/// <summary>
		/// Sends a release request for the current player and, on success, shows the result popup
		/// with the player looked up after the request.
		/// </summary>
		private IEnumerator Release() {
			// Loading is cleared in finally so the loading state ends when the iterator finishes
			// or fails.
			Loading = true;
			try {
				using (HttpRequest req = HttpApi.Call("ReleasePlayer")) {
					req.AddParam("id", player.id);
					
					// Yielding the send lets the coroutine wait for the server reply without
					// blocking the frame.
					yield return req.Send();
					
					List<Player> playerList = new List<Player>();
					// SingleOrDefault gives null if no player has this id and throws if more than
					// one does.
					playerList.Add(CommonData.players.SingleOrDefault( p => p.id == player.id ));

					var indexInfoData = req;
					
					if( indexInfoData.IsSuccess ){
						UIManager.Instance.PopupAdd<InventoryPlayerResultPopup>().Open(InventoryPlayerResultPopup.MenuType.Release, playerList);
					}
				}
			} finally {
				Loading = false;
			}
		}

		/// <summary>
		/// Sends the opposite of the current lock state, then shows the result popup and refreshes
		/// the inventory view.
		/// </summary>
		private IEnumerator Lock() {
			Loading = true;
			try {
				using (HttpRequest req = HttpApi.Call("LockPlayer")) {
					req.AddParam("id", player.id);
					// The requested state is the inverse of player.locked, so each click toggles
					// the lock.
					req.AddParam("locked", player.locked ? false : true);
					
					yield return req.Send();

					List<Player> playerList = new List<Player>();
					// The player is re-read from the shared list after the request, which can hold
					// a different object than the card's player.
					playerList.Add(CommonData.players.SingleOrDefault( p => p.id == player.id ));

					// The result popup is opened with the LockOff menu type whichever way the lock
					// was toggled.
					UIManager.Instance.PopupAdd<InventoryPlayerResultPopup>().Open(InventoryPlayerResultPopup.MenuType.LockOff, playerList);
					UIManager.Instance.View<InventoryView>().Refresh();
				}
			} finally {
				Loading = false;
			}
		}

        /// <summary>
        /// ReadOnly mode opens on the front face with the Finial tab; isShowLabelBtn is not read
        /// here.
        /// </summary>
        public PopupState OpenReadOnly(Player player, bool isShowLabelBtn = false) {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_POP_BIG");
            this.player = player;
            this.viewType = BigCardViewType.Front;
            this.type = BigCardPopupType.ReadOnly;
            this.abilityToggleType = AbilityToggleType.Finial;
            this.idList[0] = this.player.id;

            SetInfo();
            ShowLayer();
            return state;
        }

        /// <summary>
        /// ReadOnly mode also derives origin from the player before any face is drawn, for the same
        /// reason as SetInfoPlayer.
        /// </summary>
        protected void SetInfoReadOnly() {
            if (player != null) {
                origin = player.PlayerOrigin;
            }

            switch (viewType) {
                case BigCardViewType.Front:
                    SetFrontInfo_ReadOnly();
                    break;
                case BigCardViewType.Back:
                    SetBackInfo_ReadOnly();
                    break;
            }
            
            // 드로우 연출의 경우에만 NEW 표시
            var currentUIView = UIManager.Instance.CurrentView;
            // The NEW effect shows only when the current view is the gacha view and the player is
            // flagged as the first of its origin.
            if (currentUIView is GachaView && player.firstPlayerOrigin) {
                Find<EffectManager>("Frame/NewEffect").Set(true, true);
            } else {
                Find<EffectManager>("Frame/NewEffect").Set(false);
            }
        }

        /// <summary>
        /// Draws the front texture from the player, as in Player mode.
        /// </summary>
        protected void SetFrontInfo_ReadOnly() {
            if (player == null) {
                Debug.LogError("player == null");
                return;
            }

            SetFrontInfo();
            TextureStyles.LargePlayerCard(Find<UITexture>("Front/Card"), player);
        }

        /// <summary>
        /// Same back-face rendering as SetBackInfo_Player, without any of the Player-mode frame
        /// button state.
        /// </summary>
        protected void SetBackInfo_ReadOnly() {
            if (player == null) {
                Debug.LogError("player == null");
                return;
            }

            SetBackInfo(player.IsMyPlayer);
            for (int i = 0; i < 3; i++) {
                if (i < origin.playerGrowthCandidateTypes.Length) {
                    Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).text = I18nUtils.GetAbilityNameFromGrowthType(origin.playerGrowthCandidateTypes[i]);

                    if (player.growthType == origin.playerGrowthCandidateTypes[i]) {
                        Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "buff_hitter_bg";
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).color = new Color32(255, 255, 255, 255);
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).effectStyle = UILabel.Effect.Outline;
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).effectColor = new Color32(48, 200, 255, 255);
                    } else {
                        Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "table_blue_2";
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).effectStyle = UILabel.Effect.None; 
                        Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).color = new Color32(180, 180, 180, 255);
                    }
                } else {
                    Find<UILabel>("Back/Info/GrowthTypes/Type_{0}/Label", i).text = string.Empty;
                    Find<UISprite>("Back/Info/GrowthTypes/Type_{0}", i).spriteName = "table_blue_2";
                }
            }

            Find<UILabel>("Back/Info/Name").text = player.DisplayName;
            Find<UILabel>("Back/Info/Level").text = "Lv." + player.level + "/" + "[00c8ff]" + player.maxLevel + "[-]";
            Find<UILabel>("Back/Info/Gauge/Label").text = player.currentExp + "/" + "[00c8ff]" + player.needExp + "[-]";
            // Same slider ratio as in Player mode, including the Infinity or NaN result when
            // needExp is 0.
            Find<UISlider>("Back/Info/Gauge").value = (float)player.currentExp / (float)player.needExp;
            Find<UILabel>("Back/Info/LimitBreak").text = "[B4B4B4FF]" + Localization.Get("bigCard_text03") + "(" + "[-]" + player.limitPassCount + "[00B0FFFF]" + "/" + CommonData.propertyData.limitbreakMaterialForm[origin.grade].maxLimitCount + ")" ;
            
            SetMainSkillSlot();
            SetSubSkillSlot();
            SetAbilityInfo();
        }

        /// <summary>
        /// Closes the card from the ReadOnly close button, which SetInfo shows only in ReadOnly
        /// mode.
        /// </summary>
        public void OnClickReadOnlyClose() {
            Close();
        }
	}
}
