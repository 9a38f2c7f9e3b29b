/*
 * Builds one player's row in the post-game experience results and animates its level, its exp
 * label and three stacked gauges (default, game, event). SetInfo first resets the row through
 * ClearInfo, then fills it from an ExpInfo and seeds currentLevel and currentExp from the player's
 * level and info.data.beforeExp. The caller then runs ShowGameExp, ShowIngameItemExp and
 * ShowEventExp as coroutines. Each goes through SetExp, which advances the shared currentExp and
 * currentLevel and drives ChargingExpGauge, so they should run one after another after SetInfo.
 * Update re-enables the detail button, which opens InGameExpDetailPopup.
 */
using UnityEngine;
using System.Collections;
using HRBall.Popup;
using Valvador.UI;
using HRBall.DataModel;
using Valvador;

namespace HRBall.Components {
	public class InGameExpItemInfo : UILayer {
		[SerializeField]
		protected UISprite bg;

		[SerializeField]
		protected UILabel order;
		[SerializeField]
		protected UITexture card;
		[SerializeField]
		protected UISprite grade;
		[SerializeField]
		protected UILabel position;
		[SerializeField]
		protected UISprite positionBG;
		[SerializeField]
		protected UILabel growthType;
		[SerializeField]
		protected UILabel playerName;
		[SerializeField]
		protected UILabel level;
		[SerializeField]
		protected UISlider defaultExp;
		[SerializeField]
		protected UISlider gameExp;
		[SerializeField]
		protected UISlider eventExp;
		[SerializeField]
		protected GameObject levelup;
		[SerializeField]
		protected GameObject mvp;
		[SerializeField]
		protected GameObject max;
		[SerializeField]
		protected UIButton detailBtn;
        [SerializeField]
        protected UILabel exp;

		[SerializeField]
		protected EffectManager levelupEffect;

		/// <summary>
		/// Player and post-game exp data for this row; set by SetInfo and read by the exp
		/// coroutines and the detail button.
		/// </summary>
		protected HRBall.Popup.ExpInfo info;

		/// <summary>
		/// Progress state that SetExp carries from one Show*Exp call to the next, starting at the
		/// player's level and beforeExp.
		/// </summary>
		protected int currentLevel;
		protected int currentExp;

		/// <summary>
		/// Player looked up from CommonData by id; its maxLevel caps the level-up logic in SetExp.
		/// </summary>
		protected Player player;

		/// <summary>
		/// Completion flags, each cleared when its coroutine starts and set when it finishes;
		/// Update watches the game and event flags.
		/// </summary>
		public bool bShowGameExpEnd;
		public bool bShowIngameItemExpEnd;
		public bool bShowEventExpEnd;
	
		/// <summary>
		/// Seconds ChargingExpGauge takes for a full 0 to 1 sweep, and also the pause at the end of
		/// SetExp.
		/// </summary>
		protected float chargingTime = 0.3f;

		public HRBall.Popup.ExpInfo Info { get { return this.info; } }

		/// <summary>
		/// True when the player's origin has a non-empty alias; such rows show the "Alias" child
		/// and skip all exp setup.
		/// </summary>
		public bool IsAlias { get; private set; }

		public override UILayerTypes LayerType {
			get {
				return UILayerTypes.Default;
			}
		}

		protected override void OnAwakeLayer() {
			EventDelegate.Add(detailBtn.onClick, OnClickDetailBtn);
		}

		/// <summary>
		/// ClearInfo disables the button, which stays disabled until the game and event animations
		/// have both reported completion.
		/// </summary>
		void Update() {
			if(!detailBtn.isEnabled) {
				if(bShowGameExpEnd && bShowEventExpEnd) {
					detailBtn.isEnabled = true;
				}
			}
		}

		public void SetInfo(HRBall.Popup.ExpInfo info) {
			// Reset first so a reused row does not keep the previous player's gauges, level-up
			// effect, max marker or button state.
			ClearInfo();

			this.info = info;
			IsAlias = !string.IsNullOrEmpty(info.player.PlayerOrigin.alias);

			player = CommonData.FindPlayer(info.player.playerId);

			Find("Alias").SetActive(IsAlias);
			Find("Info").SetActive(!IsAlias);

			mvp.SetActive(info.bMVP);

			TextureStyles.SmallPlayerCard(card, info.player);

			SpriteStyles.PlayerSmallFrame(grade, info.player.PlayerOrigin);

			// MVP rows leave the order empty; starters show their batting order number; everyone
			// else gets a localized abbreviation, checked as bench hitter, then closer, with
			// reliever as the fallback.
			if(info.bMVP) {
				order.text = string.Empty;
			} else if(LineupOrderUtils.IsStarter(info.player.lineupOrder)) {
				order.text = LineupOrderUtils.GetOrder(info.player.lineupOrder).ToString();
			} else if(LineupOrderUtils.IsBenchHitter(info.player.lineupOrder)) {
				order.text = Localization.Get("common_position_batter_pinchhitter_abbr");
			} else if(LineupOrderUtils.IsClosingPitcher(info.player.lineupOrder)) {
				order.text = Localization.Get("common_position_pitcher_closing_abbr");
			} else {
				order.text = Localization.Get("common_position_pitcher_reliever_abbr");
			}

			// Alias rows stop here, leaving currentLevel and currentExp at the values ClearInfo
			// did not touch.
			if(!IsAlias) {
				currentLevel = info.player.level;
				// The table is indexed by level and gives the exp that level needs; it is the
				// denominator for every gauge fraction.
				int propertyExp = CommonData.propertyData.playerLevelExp[currentLevel];
				currentExp = info.data.beforeExp;

				position.text = I18nUtils.ToLocalizedString(info.player.lineupPosition, true) ?? "-";
				SpriteStyles.PositionBg(positionBG, LineupPositionUtils.IsFit(info.player.lineupPosition, info.player.PlayerOrigin));

				growthType.text = I18nUtils.ToLocalizedString(info.player.growthType);

				playerName.text = info.player.DisplayName;

				if(info.player.IsBatter) {
					playerName.color = new Color32(0, 176, 255, 255);
					bg.spriteName = "table_blue_1";
				} else {
					playerName.color = new Color32(255, 64, 128, 255);
					bg.spriteName = "table_red_1";
				}

				// The NGUI colour tag paints "/requirement" in blue, e.g. 120 of 500 renders "120"
				// followed by a blue "/500".
				exp.text = currentExp + "[00B0FFFF]/" + propertyExp + "[-]";

				ShowDefaultExp();
			}
		}

		protected void ClearInfo() {
			playerName.text = string.Empty;
			level.text = string.Empty;
			level.gradientTop = new Color32(255, 255, 255, 255);
			level.gradientBottom = new Color32(140, 200, 240, 255);
			defaultExp.value = 0.0f;
			gameExp.value = 0.0f;
			eventExp.value = 0.0f;
			levelup.GetComponent<EffectManager>().Set(false);
			mvp.SetActive(false);
			max.SetActive(false);
			detailBtn.isEnabled = false;
			position.text = string.Empty;
			growthType.text = string.Empty;
		}
			
		/// <summary>
		/// t grows by deltaTime/chargingTime each frame, so the lerp reaches its end in
		/// chargingTime whatever the distance. Targets above 1 are clamped. Each frame the label
		/// shows requirement × gauge value rounded, e.g. 500 × 0.3 gives "150/500". On arrival it
		/// shows the full requirement, which SetExp then overwrites with the real currentExp.
		/// </summary>
		IEnumerator ChargingExpGauge(float from, float to, int propertyExp, UISlider gauge){
			float t = 0.0f;

            if(to >= 1.0f) {
                to = 1.0f;
            }
            while(true) {
				t += Time.deltaTime / chargingTime;
				gauge.value = Mathf.Lerp(from, to, t);
				if(gauge.value >= to) {
					exp.text = propertyExp + "[00B0FFFF]/" + propertyExp + "[-]";
					yield break;
				}

				int curValue = Mathf.RoundToInt(((float)propertyExp * gauge.value));
				exp.text = curValue + "[00B0FFFF]/" + propertyExp + "[-]";
				yield return null;
			}
		}

		/// <summary>
		/// Default gauge is the fraction of the level already earned, e.g. 120 of 500 gives 0.24.
		/// </summary>
		public void ShowDefaultExp() {
			level.text = "Lv." + currentLevel;

			if(currentExp == 0) {
				defaultExp.value = 0.0f;
			} else {
				defaultExp.value = (float)currentExp / CommonData.propertyData.playerLevelExp[currentLevel];
			}

		}

		/// <summary>
		/// Starts the game gauge where the default gauge ends, so the game exp is drawn on top of
		/// it.
		/// </summary>
		public IEnumerator ShowGameExp() {
			gameExp.value = defaultExp.value;
			bShowGameExpEnd = false;

			yield return StartCoroutine(SetExp(gameExp, info.data.gameExp));

			bShowGameExpEnd = true;
		}

		/// <summary>
		/// Continues on the same game gauge from wherever ShowGameExp left it.
		/// </summary>
		public IEnumerator ShowIngameItemExp() {
			bShowIngameItemExpEnd = false;
			yield return StartCoroutine(SetExp(gameExp, info.data.ingameItemExp));
			bShowIngameItemExpEnd = true;
		}

		/// <summary>
		/// Event gauge starts at the end of the game gauge, stacking the event exp after it.
		/// </summary>
		public IEnumerator ShowEventExp() {
			eventExp.value = gameExp.value;
			bShowEventExpEnd = false;

			yield return StartCoroutine(SetExp(eventExp, info.data.eventExp));

			bShowEventExpEnd = true;
		}

		/// <summary>
		/// Three cases. At or above maxLevel, the max marker shows and all gauges zero with no exp
		/// added. If the level is not finished, the gauge animates to the new fraction, e.g. 120 +
		/// 200 of 500 gives 0.64. Otherwise the level-up loop runs.
		/// </summary>
		IEnumerator SetExp(UISlider gaugeExp, int expValue) {
			float toValue = 0.0f;
			int propertyExp = CommonData.propertyData.playerLevelExp[currentLevel];

			if(currentLevel >= player.maxLevel) {
				max.SetActive(true);
				defaultExp.value = 0.0f;
				gameExp.value = 0.0f;
				eventExp.value = 0.0f;
			} else if(currentExp + expValue < propertyExp) {
				toValue = (float)(currentExp + expValue) / propertyExp;
				yield return StartCoroutine(ChargingExpGauge(gaugeExp.value, toValue, propertyExp, gaugeExp));
				currentExp += expValue;
			} else {
				// Each pass fills the gauge to 1, plays the level-up sound and effect for 0.5s,
				// zeroes all gauges, subtracts the requirement, raises the level and turns the
				// label red. Example: 400 + 700 against 500 leaves 600 after one pass; the loop
				// repeats if 600 still meets the next requirement.
				defaultExp.value = 0.0f;
				int checkExp = currentExp + expValue;

				while(checkExp >= propertyExp) {
					yield return StartCoroutine(ChargingExpGauge(gaugeExp.value, 1.0f, propertyExp, gaugeExp));
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INGAME_LEVELUP");
					levelup.GetComponent<EffectManager>().Set(true);

					levelupEffect.Set(true);

					yield return new WaitForSeconds(0.5f);

					levelupEffect.Set(false);

					defaultExp.value = 0.0f;
					gameExp.value = 0.0f;
					eventExp.value = 0.0f;
					
					checkExp -= propertyExp;
					++currentLevel;
					
					level.color = new Color32(255, 64, 64, 255);
					level.text = "Lv." + currentLevel;

					// Stops once the next level would reach maxLevel: exp is shown as 0, the max
					// marker appears, and any remaining exp is dropped.
					if(currentLevel + 1 >= player.maxLevel) {
						currentExp = 0;
						exp.text = currentExp + "[00B0FFFF]/" + propertyExp + "[-]";
						max.SetActive(true);
						break;
					} else {
						// Leftover exp becomes the new currentExp under the next level's
						// requirement. The gauge animates from 0 only if the leftover is below a
						// full level; otherwise the while check runs another pass.
						propertyExp = CommonData.propertyData.playerLevelExp[currentLevel];
						currentExp = checkExp;
						exp.text = currentExp + "[00B0FFFF]/" + propertyExp + "[-]";

						toValue = (float)currentExp / propertyExp;

						if(toValue < 1.0f) {
							yield return StartCoroutine(ChargingExpGauge(0.0f, toValue, propertyExp, gaugeExp));
						}
					}		
				}
			}

			// Replaces whatever ChargingExpGauge left on the label with the actual currentExp.
			exp.text = currentExp + "[00B0FFFF]/" + propertyExp + "[-]";

			yield return new WaitForSeconds(chargingTime);
		}

		/// <summary>
		/// beforeLevel is the level from the ExpInfo player, while the popup's player is fetched
		/// again by id through CommonData.FindPlayer.
		/// </summary>
		void OnClickDetailBtn() {
			ExpDeailInfo p = new ExpDeailInfo();
			p.beforeLevel = info.player.level;
			p.data = this.info.data;
			p.player = CommonData.FindPlayer(info.player.playerId);
			UIManager.Instance.Popup<InGameExpDetailPopup>().Open(p);
		}
	}
}
