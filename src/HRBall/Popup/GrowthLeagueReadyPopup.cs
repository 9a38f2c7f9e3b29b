/*
 * Shows the pre-game screen for a growth league match and lets the player put up to two in-game
 * items into two slots before starting. Open(param) fetches the game overview from the server and
 * hands it to Open(readyData), which clears the slots and draws teams, buffs and the base exp and
 * point ranges. RenderPopup reads both param and readyData, so both must be set first. Each slot
 * keeps a committed pick (selectItem) and a pending pick (dummyItem), and the pending pick is
 * edited in the item panel. Apply sends the pending picks' ids to the server and then commits
 * them, and Close discards them; starting the game reads the slot items from selectIngameItem1/2.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Valvador.UI;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.Http;
using Valvador.Resource;

using HRBall.DataModel;
using HRBall.Common;

namespace HRBall.Popup {
	public class GrowthLeagueReadyPopup : GameReadyPopup {
		/// <summary>
		/// Set by Open(GrowthLeagueReadyPopupParam). It supplies gameId for every request, plus the
		/// buff values and match number shown.
		/// </summary>
		private	GrowthLeagueReadyPopupParam param;
		/// <summary>
		/// Server overview for the game: the items offered in the panel, the base exp and point
		/// ranges, the teams and the match type.
		/// </summary>
		private GrowthLeagueGameOverview readyData = null;

		private class SelectItem {
			public int id = -1;
			public GameObject itemObj = null;
		}

		/// <summary>
		/// Item data of the two slots, read back from the DataHolder of a grid cell. SetItemButton
		/// and RenderIngameItems recompute them from the committed picks, and SetItemResult from
		/// the pending picks, so their value depends on which of these ran last.
		/// </summary>
		private IngameItem selectIngameItem1 = null;
		private IngameItem selectIngameItem2 = null;

		/// <summary>
		/// Committed picks: the grid cells whose items are in the slots. They change only in
		/// SetItemResult and ResetItemPanel, never while the panel is being edited.
		/// </summary>
		private GameObject selectItem1 = null;
		private GameObject selectItem2 = null;

		/// <summary>
		/// Pending picks, edited by OnClickSkillItem while the item panel is open. They are copied
		/// from the committed picks when a slot opens, and put back to them on Close or on a failed
		/// request.
		/// </summary>
		private GameObject dummyItem1 = null;
		private GameObject dummyItem2 = null;

		/// <summary>
		/// Ranges added to the base exp and point ranges in SetItemResult. GetInGameItemResult
		/// replaces both with new instances.
		/// </summary>
		private IngameItemEffectRange effectExp;
		private IngameItemEffectRange effectPoint;

		/// <summary>
		/// Slot being edited, 1 or 2. It selects which pending pick OnClickSkillItem changes and
		/// which committed pick RenderIngameItems and SetButton look at.
		/// </summary>
		private int itemPage = 1;

		/// <summary>
		/// Needs param to be set already, since RenderPopup reads it. Both slots are cleared before
		/// drawing, so earlier picks do not carry over.
		/// </summary>
		public PopupState Open(GrowthLeagueGameOverview readyData) {
			this.readyData = readyData;

			ResetItemPanel();

			ShowLayer();
			RenderPopup();

			return this.state;
		}

		public void Open(GrowthLeagueReadyPopupParam param) {
			this.param = param;

			// The response opens the popup that UIManager returns for this type, passing the
			// fetched overview; nothing is drawn until the response arrives.
			UIManager.Instance.WaitForResponse<GrowthLeagueGameOverview>(
				HttpApi.GetGrowthLeagueGameOverview(param.gameId),
				(GrowthLeagueGameOverview res) => {
					UIManager.Instance.Popup<GrowthLeagueReadyPopup>().Open(res);
				}
			);
		}

		protected override void OnFirstShow() {
			// Grid cells are wired once here: OnCreateItem hooks each new cell's click, and
			// RenderItem fills a cell on every Redraw.
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").RenderItem = RenderIngameItems;
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").OnCreateItem = CreateIngameItems;

			EventDelegate.Add(Find<UIButton>("Frame/StartBtn").onClick, OnClickGameStart);
			EventDelegate.Add(Find<UIButton>("Data/Item1").onClick, OnClickItem1);
			EventDelegate.Add(Find<UIButton>("Data/Item2").onClick, OnClickItem2);

			EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/CloseBtn").onClick, OnClickCloseItemPopup);
			EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/ApplyBtn").onClick, OnClickApplyItemBtn);

			// The dev button shows only when the build's display text contains DEV or ALPHA.
			if(BuildPhaseSetting.Instance.displayText.Contains("DEV") || BuildPhaseSetting.Instance.displayText.Contains("ALPHA")) {
				Find("Frame/DevBtn").SetActive(true);
			}
			else {
				Find("Frame/DevBtn").SetActive(false);
			}
		}

		/// <summary>
		/// Opens the item panel for slot 1, starting the pending pick from the committed one and
		/// pointing the arrow at slot 1's button.
		/// </summary>
		private void OnClickItem1() {
			itemPage = 1;
			dummyItem1 = (selectItem1 != null) ? selectItem1 : null;

			SetButton(selectItem1);
			SetDesc(selectItem1);

			Find<Transform>("ItemPanel/Frame/Arrow").localPosition = new Vector3(98, -90, 0);

			Find("ItemPanel").SetActive(true);

			// Rows of four, rounded up. For 5 items, 5/4+1 = 2 rows, so the frame is 192+120*2 =
			// 432 high and the grid sits at y = 120. Eight items also give 2 rows; no items give 0
			// rows and y = -120.
			int row = (readyData.ingameItems.Count % 4 != 0) ? (readyData.ingameItems.Count/4 + 1) : (readyData.ingameItems.Count/4);

			NGUIUtils.Size(Find<UISprite>("ItemPanel/Frame/S_frame"), 516, 192 + (120*row));
			Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = readyData.ingameItems;
			// Redraw runs RenderIngameItems on the cells, and that method reads itemPage, so the
			// page must be set before this call.
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();

			Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180, (row-1)*120);

			// Turns off slot 1's effect while its panel is open; SetItemButton turns it on again
			// if the slot still holds an item.
			Find<EffectManager>("Data/Item1").Set(false);
		}

		/// <summary>
		/// Same steps as OnClickItem1, but for slot 2 and with the arrow at x = 210.
		/// </summary>
		private void OnClickItem2() {
			itemPage = 2;
			dummyItem2 = (selectItem2 != null) ? selectItem2 : null;

			SetButton(selectItem2);
			SetDesc(selectItem2);

			Find<Transform>("ItemPanel/Frame/Arrow").localPosition = new Vector3(210, -90, 0);

			Find("ItemPanel").SetActive(true);

			int row = (readyData.ingameItems.Count % 4 != 0) ? (readyData.ingameItems.Count/4 + 1) : (readyData.ingameItems.Count/4);

			NGUIUtils.Size(Find<UISprite>("ItemPanel/Frame/S_frame"), 516, 192 + (120*row));
			Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = readyData.ingameItems;
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();

			Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180, (row-1)*120);

			Find<EffectManager>("Data/Item2").Set(false);
		}

		/// <summary>
		/// Toggles a pick in the current slot. With A pending, clicking B unmarks A, marks B and
		/// makes B pending; clicking B again unmarks it and clears the pending pick. The Apply
		/// button and description are then refreshed for the new pending pick.
		/// </summary>
		public void OnClickSkillItem(GameObject go) {
			if(itemPage == 1) {
				if(dummyItem1 == null) {
					UIUtils.Find(go, "Select").SetActive(true);
					dummyItem1 = go;
				}
				else {
					UIUtils.Find(dummyItem1, "Select").SetActive(false);

					if(dummyItem1 == go) {
						UIUtils.Find(go, "Select").SetActive(false);
						dummyItem1 = null;
					}
					else {
						UIUtils.Find(go, "Select").SetActive(true);
						dummyItem1 = go;
					}
				}

				SetButton(dummyItem1);
				SetDesc(dummyItem1);
			}
			else {
				if(dummyItem2 == null) {
					UIUtils.Find(go, "Select").SetActive(true);
					dummyItem2 = go;
				}
				else {
					UIUtils.Find(dummyItem2, "Select").SetActive(false);

					if(dummyItem2 == go) {
						UIUtils.Find(go, "Select").SetActive(false);
						dummyItem2 = null;
					}
					else {
						UIUtils.Find(go, "Select").SetActive(true);
						dummyItem2 = go;
					}
				}

				SetButton(dummyItem2);
				SetDesc(dummyItem2);
			}
		}

		/// <summary>
		/// Discards the pending picks. Select marks left on cells are redrawn from the committed
		/// picks the next time a slot opens.
		/// </summary>
		private void OnClickCloseItemPopup() {
			Find("ItemPanel").SetActive(false);
			dummyItem1 = selectItem1;
			dummyItem2 = selectItem2;
		}

		private void OnClickApplyItemBtn() {
			// Runs as a coroutine because SetItemResult waits for the server request.
			StartCoroutine("SetItemResult");
		}

		IEnumerator SetItemResult() {
			effectExp = new IngameItemEffectRange();
			effectPoint = new IngameItemEffectRange();

			// Takes the item data from the pending picks; GetInGameItemResult sends these ids.
			selectIngameItem1 = (dummyItem1 != null) ? dummyItem1.GetComponent<DataHolder>().Data as IngameItem : null;
			selectIngameItem2 = (dummyItem2 != null) ? dummyItem2.GetComponent<DataHolder>().Data as IngameItem : null;

			// The committed picks are replaced only after this request coroutine finishes, so the
			// slot icons update after the server round trip. GetInGameItemResult puts the
			// committed picks back in the pending ones when the request fails.
			yield return StartCoroutine(GetInGameItemResult(GameMode.GROWTH_LEAGUE, (long) 0, param.gameId));

			// After a failed request the pending picks equal the committed ones, so this step
			// commits nothing new.
			selectItem1 = dummyItem1;
			selectItem2 = dummyItem2;

			Find("ItemPanel").SetActive(false);

			// Recomputes selectIngameItem1/2 from the committed picks and redraws the slot icons.
			SetItemButton();

			// The item markers on the exp and point rows show when either slot holds an EXP or a
			// GOLD item; GOLD counts toward the point row.
			bool isExp = false;
			bool isPoint = false;

			if(selectIngameItem1 != null) {
				if(selectIngameItem1.effectType == IngameItemEffectType.EXP) isExp = true;
				if(selectIngameItem1.effectType == IngameItemEffectType.GOLD) isPoint = true;
			}

			if(selectIngameItem2 != null) {
				if(selectIngameItem2.effectType == IngameItemEffectType.EXP) isExp = true;
				if(selectIngameItem2.effectType == IngameItemEffectType.GOLD) isPoint = true;
			}

			Find("Data/Exp/Item").SetActive(isExp);
			Find("Data/Exp/Bonus").SetActive(param.trainingExpBuff > 0);
			Find("Data/Point/Item").SetActive(isPoint);

			// Example: a base exp range of 10~20 plus an effect range of 5~8 shows 15~28.
			NGUIUtils.Text(Find<UILabel>("Data/Exp/Value"), "{0}~{1}",
				(readyData.fromExp + effectExp.from),
				(readyData.toExp + effectExp.to));

			NGUIUtils.Text(Find<UILabel>("Data/Point/Value"), "{0}~{1}",
				(readyData.fromEvaluationPoint + effectPoint.from),
				(readyData.toEvaluationPoint + effectPoint.to));

			// Laid out again because the Item and Bonus children may have been toggled above.
			Find<UITable>("Data/Exp").Reposition();
			Find<UITable>("Data/Point").Reposition();
		}

		/// <summary>
		/// Runs GameStart as a coroutine; what it does depends on the build phase.
		/// </summary>
		private void OnClickGameStart() {
			StartCoroutine("GameStart");
		}

		/// <summary>
		/// Clears the committed and pending picks and the description. SetItemButton then shows the
		/// empty-slot sprites, since both slots are now empty.
		/// </summary>
		private void ResetItemPanel() {
			selectItem1 = null;
			selectItem2 = null;
			dummyItem1 = null;
			dummyItem2 = null;

			Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
			Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;

			SetItemButton();

			Find("Data/Item1/Texture").SetActive(false);
			Find("Data/Item2/Texture").SetActive(false);

			Find<EffectManager>("Data/Item1").Set(false);
			Find<EffectManager>("Data/Item2").Set(false);
		}

		private void CreateIngameItems(GameObject go) {
			// Each cell passes itself to OnClickSkillItem, so the cell's GameObject is what the
			// pending and committed picks hold.
			EventDelegate.Add(go.Find<UIButton>(string.Empty).onClick, () => {
				OnClickSkillItem(go);
			});
		}

		private void RenderIngameItems(GameObject go, object value) {
			DataModel.IngameItem item = value as DataModel.IngameItem;

			go.Find<UITexture>(string.Empty).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
			go.Find<UILabel>("Amount").text = item.amount.ToString();

			bool sameAsItem1 = false;
			bool sameAsItem2 = false;

			// Reads the committed picks, not the pending ones, so the dim and Select states
			// reflect what is applied.
			selectIngameItem1 = (selectItem1 != null) ? selectItem1.GetComponent<DataHolder>().Data as IngameItem : null;
			selectIngameItem2 = (selectItem2 != null) ? selectItem2.GetComponent<DataHolder>().Data as IngameItem : null;

			sameAsItem1 = (selectIngameItem1 != null) && (selectIngameItem1.effectType == item.effectType);
			sameAsItem2 = (selectIngameItem2 != null) && (selectIngameItem2.effectType == item.effectType);

			// A cell is dimmed when its item is used up, or when it shares an effect type with
			// either slot's item, including the item already in a slot. SetButton applies the same
			// rule to the Apply button.
			go.Find("Dim").SetActive((item.amount == 0) || (sameAsItem1 == true) || (sameAsItem2 == true));
			// Only the committed item of the slot being edited gets the Select mark, matched by
			// id.
			if(itemPage == 1)
				go.Find("Select").SetActive((selectIngameItem1 != null) && (selectIngameItem1.id == item.id));
			else
				go.Find("Select").SetActive((selectIngameItem2 != null) && (selectIngameItem2.id == item.id));
		}

		private void RenderPopup() {
			Find("Data/Special").SetActive(readyData.matchType == MatchType.SPECIAL);
			Find("Data/Friend").SetActive(readyData.matchType == MatchType.FRIEND);
			Find("Data/Rival").SetActive(readyData.matchType == MatchType.RIVAL);
			// Double shows for any match type other than NORMAL.
			Find("Data/Double").SetActive(readyData.matchType != MatchType.NORMAL);

			Find<UILabel>("Frame/MessageLabel").text = I18nUtils.GetManagerMsg(readyData.coachMessageCode);
			Find<UITexture>("Frame/MessageLabel/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("game", "img_coach_normal");

			// The exp buff takes precedence over the ability buff, and both share one panel. A
			// positive value gets a plus sign (5 gives +5), a negative one keeps its minus (-3
			// gives -3), and zero falls through to the off state.
			if(param.trainingExpBuff != 0) {
				string value; 
				if(param.trainingExpBuff <= 0)
					value = param.trainingExpBuff.ToString();
				else
					value = "+" + param.trainingExpBuff.ToString();
				
				NGUIUtils.Text(Find<UILabel>("Data/trainingBuff/Value"), Localization.Get("instructiveLeague_playball_text24"), value);
				Find<UILabel>("Data/trainingBuff/Value").color = new Color32(0xff, 0xff, 0xff, 0xff);

				NGUIUtils.SpriteName(Find<UISprite>("Data/trainingBuff"), "buffpannel_on");
            }
			else if (param.trainingAbilityBuff != 0)
            {
				string value;
				if (param.trainingAbilityBuff <= 0)
					value = param.trainingAbilityBuff.ToString();
				else
					value = "+" + param.trainingAbilityBuff.ToString();

				NGUIUtils.Text(Find<UILabel>("Data/trainingBuff/Value"), Localization.Get("instructiveLeague_playball_text17"), value);
				Find<UILabel>("Data/trainingBuff/Value").color = new Color32(0xff, 0xff, 0xff, 0xff);

				NGUIUtils.SpriteName(Find<UISprite>("Data/trainingBuff"), "buffpannel_on");
			}
			else {
				NGUIUtils.Text(Find<UILabel>("Data/trainingBuff/Value"), Localization.Get("instructiveLeague_play_text37"));
				Find<UILabel>("Data/trainingBuff/Value").color = new Color32(0x39, 0x86, 0xff, 255);

				NGUIUtils.SpriteName(Find<UISprite>("Data/trainingBuff"), "buffpannel_off");
			}

			//Cardのバフ
			if(param.eventCardAbilityBuff != 0)
			{
				// Uses the same sign rule and text key as the ability buff; zero shows the off
				// text and sprite.
				string value;
				if (param.eventCardAbilityBuff <= 0)
					value = param.eventCardAbilityBuff.ToString();
				else
					value = "+" + param.eventCardAbilityBuff.ToString();

				NGUIUtils.Text(Find<UILabel>("Data/eventCardBuff/Value"), Localization.Get("instructiveLeague_playball_text17"), value);
				Find<UILabel>("Data/eventCardBuff/Value").color = new Color32(0xff, 0xff, 0xff, 0xff);

				NGUIUtils.SpriteName(Find<UISprite>("Data/eventCardBuff"), "buffpannel_on");
			}
			else
            {
				NGUIUtils.Text(Find<UILabel>("Data/eventCardBuff/Value"), Localization.Get("instructiveLeague_play_text37"));
				Find<UILabel>("Data/eventCardBuff/Value").color = new Color32(0x39, 0x86, 0xff, 255);

				NGUIUtils.SpriteName(Find<UISprite>("Data/eventCardBuff"), "buffpannel_off");
			}

			// The title text fills its format with the match number from param.
			NGUIUtils.Text(Find<UILabel>("Frame/Title"), Localization.Get("instructiveLeague_playball_text08"), param.matchNumber);

			SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/AwayLogo"), readyData.awayTeamOrigin);
			SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/HomeLogo"), readyData.homeTeamOrigin);

			Find<UILabel>("Data/AwayTeamName").text = readyData.awayTeamName;
			Find<UILabel>("Data/HomeTeamName").text = readyData.homeTeamName;
			Find<UILabel>("Data/AwayTeamPower").text = readyData.awayTeamPower.ToString();
			Find<UILabel>("Data/HomeTeamPower").text = readyData.homeTeamPower.ToString();

			// These are the base ranges without item effects; SetItemResult redraws them with the
			// effects added.
			NGUIUtils.Text(Find<UILabel>("Data/Exp/Value"), "{0}~{1}", readyData.fromExp, readyData.toExp);
			NGUIUtils.Text(Find<UILabel>("Data/Point/Value"), "{0}~{1}", readyData.fromEvaluationPoint, readyData.toEvaluationPoint);

			Find("Data/Exp/Bonus").SetActive(param.trainingExpBuff > 0);

			Find<UITable>("Data/Exp").Reposition();
			Find<UITable>("Data/Point").Reposition();

			// Puts the coach message at y = 800 before the tween, so it slides down to y = 584
			// over 0.2 s after a 0.2 s delay each time the popup renders.
			Find<Transform>("Frame/MessageLabel").localPosition = new Vector3(-134, 800);

			TweenPosition tp = TweenPosition.Begin(Find("Frame/MessageLabel"), 0.2f, new Vector3(-134, 584));
			tp.delay = 0.2f;
			tp.eventReceiver = gameObject;
			tp.ResetToBeginning();
		}

		/// <summary>
		/// Shows the name and description of the item in a grid cell. A null cell, or data that is
		/// not an Item, clears both labels.
		/// </summary>
		private void SetDesc(GameObject go) {
			Item item = null;

			if(go != null) {
				item = go.GetComponent<DataHolder>().Data as Item;
			}

			if(item == null) {
				Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
				Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;
				return;
			}

			Find<UILabel>("ItemPanel/ItemsInfo/Title").text = item.resourceInfo.itemNameJp;
			Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = item.resourceInfo.description;
		}

		/// <summary>
		/// Apply is enabled only for an item with a nonzero amount whose effect type differs from
		/// both slots' current item data; the label and the effect follow the same condition.
		/// </summary>
		private void SetButton(GameObject go) {
			IngameItem item = null;

			if(go != null) {
				item = go.GetComponent<DataHolder>().Data as IngameItem;
			}

			if(item != null) {
				bool differsFromItem1 = false;
				bool differsFromItem2 = false;

				// Example: if slot 1 holds an EXP item, picking any EXP item leaves this false and
				// disables Apply. That includes picking the same item already in the slot.
				differsFromItem1 = (selectIngameItem1 == null) || (selectIngameItem1.effectType != item.effectType);
				differsFromItem2 = (selectIngameItem2 == null) || (selectIngameItem2.effectType != item.effectType);

				Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = (item.amount != 0) && (differsFromItem1 == true) && (differsFromItem2 == true);
				Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label").ButtonGrayed4((item.amount != 0) && (differsFromItem1 == true) && (differsFromItem2 == true));
				Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set((item.amount != 0) && (differsFromItem1 == true) && (differsFromItem2 == true));
			}
			else {
				//選択したゲームアイテムが空の場合は、すでに選択済みのゲームアイテムがあるかどうかで
				GameObject checkGameObject = (this.itemPage == 1) ? this.selectItem1 : this.selectItem2;

				Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = (checkGameObject != null);
				Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label").ButtonGrayed4(checkGameObject != null);
				Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set(checkGameObject != null);
			}
		}

		/// <summary>
		/// Reloads the slot item data from the committed picks and shows each slot's icon, or the
		/// placeholder sprite when the slot is empty.
		/// </summary>
		private void SetItemButton() {
			selectIngameItem1 = (selectItem1 != null) ? selectItem1.GetComponent<DataHolder>().Data as IngameItem : null;
			selectIngameItem2 = (selectItem2 != null) ? selectItem2.GetComponent<DataHolder>().Data as IngameItem : null;

			if(selectIngameItem1 != null) {
				// Falls back to the item_ingameItemBox_001 texture when the item's small image
				// does not load.
				if(ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName) != null) {
					Find<UITexture>("Data/Item1/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName);
				}
				else {
					Find<UITexture>("Data/Item1/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");
				}

				Find("Data/Item1/Sprite").SetActive(false);
				Find("Data/Item1/Texture").SetActive(true);

				Find<EffectManager>("Data/Item1").Set(true);
			}
			else {
				Find<UITexture>("Data/Item1/Texture").mainTexture = null;
				Find("Data/Item1/Sprite").SetActive(true);

				Find<EffectManager>("Data/Item1").Set(false);
				Find("Data/Item1/Texture").SetActive(false);
			}

			if(selectIngameItem2 != null) {
				if(ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName) != null) {
					Find<UITexture>("Data/Item2/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName);
				}
				else {
					Find<UITexture>("Data/Item2/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");
				}

				Find("Data/Item2/Sprite").SetActive(false);
				Find("Data/Item2/Texture").SetActive(true);

				Find<EffectManager>("Data/Item2").Set(true);
			}
			else {
				Find<UITexture>("Data/Item2/Texture").mainTexture = null;
				Find("Data/Item2/Sprite").SetActive(true);

				Find<EffectManager>("Data/Item2").Set(false);
				Find("Data/Item2/Texture").SetActive(false);
			}
		}

		IEnumerator GetInGameItemResult(GameMode gameMode, long leagueId, long gameId) {
			// While another request is loading, returns at once and leaves the pending picks as
			// they are.
			if(Loading) yield break;

			Loading = true;

			HttpRequest request = null;

			effectExp = new IngameItemEffectRange();
			effectPoint = new IngameItemEffectRange();

			// Index 0 is slot 1 and index 1 is slot 2, with -1 marking an empty slot: only slot 2
			// holding id 7 gives {-1, 7}.
			int[] ids = new int[2];

			if(selectIngameItem1 != null) ids[0] = selectIngameItem1.id;
			else ids[0] = -1;

			if(selectIngameItem2 != null) ids[1] = selectIngameItem2.id;
			else ids[1] = -1;

			// The league id is sent as 0, and the callback only keeps the reply.
			yield return StartCoroutine(HttpApi.SetIngameItem(gameMode, 0, gameId, ids, (res) => {
				request = res;
			}));

			Loading = false;

			// A refused or failed request (no reply) keeps the committed picks, which
			// SetItemResult then commits again (its SetItemButton reads the items from them).
			if(request == null) {
				dummyItem1 = selectItem1;
				dummyItem2 = selectItem2;
			}

			yield break;
		}

		IEnumerator GameStart() {
			// Builds other than REAL send a real play request and then return without opening
			// any result or leaving the screen. Only the REAL branch below goes on to the
			// result popup.
			if(BuildPhaseSetting.Instance.phase != "REAL") {
				if(Loading) yield break;

				Loading = true;

				// This local param shadows the field; gameId is copied from this.param.
				LeagueGameStartParam param = new LeagueGameStartParam();

				param.gameId = this.param.gameId;
				param.type = 1;

		#region User Item
				// Item ids go in slot order. userItemId comes from the only filled slot, or from
				// slot 1 when both are filled, and only when the items involved have resourceInfo;
				// otherwise it stays unset.
				if(selectIngameItem1 != null || selectIngameItem2 != null) {
					List<int> item = new List<int>();

					if(selectIngameItem1 != null) item.Add(selectIngameItem1.id);
					if(selectIngameItem2 != null) item.Add(selectIngameItem2.id);

					param.itemIds = item;

					if(selectIngameItem1 != null && selectIngameItem1.resourceInfo != null && selectIngameItem2 == null) {
						param.userItemId = selectIngameItem1.userItemId;
					}
					else if(selectIngameItem1 == null && selectIngameItem2 != null && selectIngameItem2.resourceInfo != null) {
						param.userItemId = selectIngameItem2.userItemId;
					}
					else if(selectIngameItem1 != null && selectIngameItem1.resourceInfo != null && selectIngameItem2 != null && selectIngameItem2.resourceInfo != null) {
						param.userItemId = selectIngameItem1.userItemId;
					}
				}
		#endregion

				HttpRequest playRequest = null;

				yield return StartCoroutine(HttpApi.PlayGrowthLeague(param, (res) => {
					playRequest = res;
				}));

				Loading = false;

				yield break;
			}

			SoundManager.Instance.PlaySe(SE_TYPE.MENU_INFO_007);

			GrowthLeagueGameResult playResult = new GrowthLeagueGameResult();

			LeagueStartData startData = new LeagueStartData();

			// The slot items travel to the result popup in startData, and their ids go into the
			// schedule request.
			List<Item> ingameItems = new List<Item>();

			if(selectIngameItem1 != null) ingameItems.Add(selectIngameItem1);
			if(selectIngameItem2 != null) ingameItems.Add(selectIngameItem2);

			startData.ingameItems = ingameItems;
			startData.dimensionId = 701;


#region Random play Result

			HttpRequest request = null;

			List<int> itemIDList = new List<int>();

			if(selectIngameItem1 != null) itemIDList.Add(selectIngameItem1.id);
			if(selectIngameItem2 != null) itemIDList.Add(selectIngameItem2.id);

			yield return StartCoroutine(HttpApi.GetGrowthDevPlayResultSchedule((res) => {
				request = res;
			}, false, readyData.seasonId, readyData.gameId, itemIDList));

			// Replaces playResult with the schedule result from the server. This assumes the
			// request succeeded.
			playResult = request.DictPrm<GrowthLeagueGameResult>("playResultSchedule");

			playResult.leagueStartData = startData;

#endregion

			// Opens the result popup, then returns the UI to home.
			UIManager.Instance.Popup<GrowthLeaguePlayResultPopup>().Open(playResult);
			HRBallUIManager.Instance.GoToHome();
			yield break;
		}

		/// <summary>
		/// Goes home from inside the response callback. Loading is only read here before the
		/// request and cleared after it.
		/// </summary>
		IEnumerator EndGame() {
			HttpRequest request = null;

			if(Loading) yield break;

			yield return StartCoroutine(HttpApi.EndGrowthLeague((res) => {
				HRBallUIManager.Instance.GoToHome();
			}));

			Loading = false;

			yield break;
		}

		public void OnClickGameStartDev() {
			StartCoroutine("GameStartDev");
		}

		/// <summary>
		/// Sends the same play request as the non-REAL branch of GameStart, in any build phase, and
		/// opens nothing afterwards.
		/// </summary>
		IEnumerator GameStartDev() {
			if(Loading) yield break;

			Loading = true;

			HttpRequest request = null;

			LeagueGameStartParam param = new LeagueGameStartParam();

			param.gameId = this.param.gameId;
			param.type = 1;

		#region User Item
			// Same item id and userItemId rules as in GameStart.
			if(selectIngameItem1 != null || selectIngameItem2 != null) {
				List<int> item = new List<int>();

				if(selectIngameItem1 != null) item.Add(selectIngameItem1.id);
				if(selectIngameItem2 != null) item.Add(selectIngameItem2.id);

				param.itemIds = item;

				if(selectIngameItem1 != null && selectIngameItem1.resourceInfo != null && selectIngameItem2 == null) {
					param.userItemId = selectIngameItem1.userItemId;
				}
				else if(selectIngameItem1 == null && selectIngameItem2 != null && selectIngameItem2.resourceInfo != null) {
					param.userItemId = selectIngameItem2.userItemId;
				}
				else if(selectIngameItem1 != null && selectIngameItem1.resourceInfo != null && selectIngameItem2 != null && selectIngameItem2.resourceInfo != null) {
					param.userItemId = selectIngameItem1.userItemId;
				}
			}
		#endregion

			yield return StartCoroutine(HttpApi.PlayGrowthLeague(param, (res) => {
				request = res;
			}));

			Loading = false;
			yield break;
		}
	}
}
