/*
 * Runs the screen shown before a mini-game starts. Open stores the lobby selection and stage data,
 * clears both item slots, fills in the title, the player's card and the AI opponent, and shows the
 * popup. Tapping a slot opens a shared item panel whose grid cells are drawn by RenderIngameItems;
 * OnClickSkillItem keeps a pending pick per slot in dummyItem1/dummyItem2 until Apply copies it
 * into selectItem1/selectItem2. The cached selectIngameItem1/selectIngameItem2 are rebuilt in
 * RenderIngameItems and SetItemButton, and the grid and SetButton use them to block a second item
 * of the same effect type. Start runs GameStart, which posts the chosen item ids and, on a reply,
 * hands everything to the loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;
using UI = Valvador.UI.UIUtils;

namespace HRBall.Popup
{
	public class MiniGameReadyPopup : NGUIPopup
	{		
		/// <summary>
		/// Lobby selection (mode, stage, player) passed to Open; it also carries the start reply
		/// and the used items into the loading scene.
		/// </summary>
		private MiniGameSelectLobbyData selectData = null;
		/// <summary>
		/// Stage data whose ingameItems list fills the item grid.
		/// </summary>
		private MiniGameData miniStageData = null;
		
		/// <summary>
		/// Slot the item panel is editing; the branches below test only for 1, so any other value
		/// is handled as slot 2.
		/// </summary>
		private int itemPage = 1;
		/// <summary>
		/// Data of the committed item in each slot, taken from selectItem1/selectItem2 by
		/// RenderIngameItems and SetItemButton; SetButton reads these cached values rather than the
		/// grid objects.
		/// </summary>
		private IngameItem selectIngameItem1 = null;
		private IngameItem selectIngameItem2 = null;
		/// <summary>
		/// Grid cell objects of the committed items; each one's DataHolder holds its IngameItem.
		/// </summary>
		private GameObject selectItem1 = null;
		private GameObject selectItem2 = null;
		/// <summary>
		/// Pending pick per slot while the panel is open; only OnClickApplyItemBtn copies it into
		/// selectItem1/selectItem2, and reopening a slot resets the pick to the committed item.
		/// </summary>
		private GameObject dummyItem1 = null;
		private GameObject dummyItem2 = null;
		
		public MiniGameReadyPopup()
		{
		}
		
		public PopupState Open(MiniGameSelectLobbyData selectData, MiniGameData miniStageData)
		{		
			this.selectData = selectData;
			this.miniStageData = miniStageData;
			// The reset runs before SetInfo and ShowLayer, so every opening starts with both slots
			// empty and no item texts.
			ResetItemPanel();
			SetInfo();

			ShowLayer();
			
			return state;
		}
		
		protected override void OnFirstShow ()
		{
			base.OnFirstShow ();
			
			EventDelegate.Add(Find<UIButton>("Frame/StartBtn").onClick, OnClickGameStart);
			EventDelegate.Add(Find<UIButton>("Data/Item1").onClick, OnClickItem1);
			EventDelegate.Add(Find<UIButton>("Data/Item2").onClick, OnClickItem2);
			EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/CloseBtn").onClick, OnClickCloseItemPopup);
			EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/ApplyBtn").onClick, OnClickApplyItemBtn);
			
			// CreateIngameItems wires each grid cell's click to OnClickSkillItem, and
			// RenderIngameItems draws a cell from its IngameItem.
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").RenderItem = RenderIngameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").OnCreateItem = CreateIngameItems;
		}			
		/// <summary>
		/// Hides both slot icons when the component is disabled; SetItemButton shows them again for
		/// committed items.
		/// </summary>
		private void OnDisable()
		{
			Find("Data/Item1/Texture").SetActive(false);
			Find("Data/Item2/Texture").SetActive(false);
		}
		
		private void OnClickItem1()
		{	
			// The pending pick starts from the committed item, so the panel opens on the current
			// choice and Apply without a new tap keeps it.
			itemPage = 1;		
			dummyItem1 = (selectItem1 != null)? selectItem1 : null;	
			SetButton(selectItem1);
			SetDesc(selectItem1);

			// Moves the panel's arrow under slot 1; OnClickItem2 uses x 210 for slot 2.
			Find<Transform>("ItemPanel/Frame/Arrow").localPosition = new Vector3(98f, -90f, 0f);			
			Find("ItemPanel").SetActive(true);
			
			// Row count is the item count divided by four, rounded up: with 9 items 9 % 4 is 1, so
			// 9 / 4 + 1 = 3 rows, giving a frame height of 192 + 360 = 552 and a grid y of (3 - 1)
			// * 120 = 240.
			int lineCount = ((miniStageData.ingameItems.Count % 4 != 0) ? (miniStageData.ingameItems.Count / 4 + 1) : (miniStageData.ingameItems.Count / 4));
			Find<UISprite>("ItemPanel/Frame/S_frame").Size(516, 192 + 120*lineCount);
			
			// itemPage is set before Redraw, so RenderIngameItems marks Select against this slot's
			// committed item.
			Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = miniStageData.ingameItems;
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();
			Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180f, (lineCount-1)*120); 
			
			// Turns off slot 1's effect while it is edited; SetItemButton turns it back on after
			// Apply if an item is committed.
			Find<EffectManager>("Data/Item1/Effect").Set(false);
		}
		
		private void OnClickItem2()
		{
			// Same steps as OnClickItem1, for slot 2.
			itemPage = 2;
			dummyItem2 = (selectItem2 != null)? selectItem2 : null;	
			
			SetButton(selectItem2);
			SetDesc(selectItem2);

			Find<Transform>("ItemPanel/Frame/Arrow").localPosition = new Vector3(210f, -90f, 0f);	
			Find("ItemPanel").SetActive(true);			
			
			int lineCount = ((miniStageData.ingameItems.Count % 4 != 0) ? (miniStageData.ingameItems.Count / 4 + 1) : (miniStageData.ingameItems.Count / 4));
			Find<UISprite>("ItemPanel/Frame/S_frame").Size(516, 192 + 120*lineCount);
			
			Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = miniStageData.ingameItems;
			Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();
			Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180f, (lineCount-1)*120); 
			
			Find<EffectManager>("Data/Item2/Effect").Set(false);
		}
		
		/// <summary>
		/// Toggles the pending pick of the open slot. Tapping a cell with nothing picked selects
		/// it, tapping the picked cell clears the pick, and tapping another cell moves the Select
		/// marker to that cell. SetButton and SetDesc then update Apply and the item text for the
		/// new pick.
		/// </summary>
		public void OnClickSkillItem(GameObject go)
		{
			if (itemPage == 1) 
			{
				if (dummyItem1 == null) 
				{
					go.Find("Select").SetActive(true);
					dummyItem1 = go;
				} else 
				{
					// The old marker is hidden first, so at most one cell per slot shows Select.
					dummyItem1.Find("Select").SetActive(false);
					if(dummyItem1 == go) 
					{
						go.Find("Select").SetActive(false);
						dummyItem1 = null;
					} else 
					{
						go.Find("Select").SetActive(true);
						dummyItem1 = go;
					}
				}	
				
				SetButton(dummyItem1);
				SetDesc(dummyItem1);	
			} else 
			{
				// Slot 2 follows the same toggle rules with dummyItem2.
				if (dummyItem2 == null) 
				{
					go.Find("Select").SetActive(true);
					dummyItem2 = go;
				} else 
				{
					dummyItem2.Find("Select").SetActive(false);
					if(dummyItem2 == go) 
					{
						go.Find("Select").SetActive(false);
						dummyItem2 = null;
					} else 
					{
						go.Find("Select").SetActive(true);
						dummyItem2 = go;
					}
				}	
				
				SetButton(dummyItem2);
				SetDesc(dummyItem2);	
			}
		}
		
		
		/// <summary>
		/// Hides the panel without touching selectItem1/selectItem2, so the pending pick is not
		/// applied.
		/// </summary>
		private void OnClickCloseItemPopup()
		{
			Find("ItemPanel").SetActive(false);
		}
		
		/// <summary>
		/// Commits the pending pick of the open slot, then refreshes the two slot icons.
		/// </summary>
		private void OnClickApplyItemBtn()
		{
			if (itemPage == 1) {
				selectItem1 = dummyItem1;
			} else {
				selectItem2 = dummyItem2;
			}
			Find("ItemPanel").SetActive(false);
			
			// SetItemButton also refreshes selectIngameItem1/selectIngameItem2, which the next
			// grid draw and SetButton compare against.
			SetItemButton();
		}
		
		private void OnClickGameStart()
		{		
			// GameStart is started by its name string, so a rename of that method must be matched
			// here.
			this.StartCoroutine("GameStart");
		}
		
			
		private void ResetItemPanel()
		{
			// Clears committed and pending picks; SetItemButton then shows the empty slot sprites
			// and nulls the cached item data.
			selectItem1 = null;
			selectItem2 = null;
			dummyItem1 = null;
			dummyItem2 = null;
			Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
			Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;
			SetItemButton();
			Find("Data/Item1/Texture").SetActive(false);
			Find("Data/Item2/Texture").SetActive(false);
			Find<EffectManager>("Data/Item1/Effect").Set(false);
			Find<EffectManager>("Data/Item2/Effect").Set(false);
		}
		
        private void CreateIngameItems(GameObject go)
        {
            // The lambda captures the cell object, so OnClickSkillItem receives the cell that was
            // tapped.
            EventDelegate.Add(UI.Find<UIButton>(go, string.Empty).onClick, () => OnClickSkillItem(go));
        }
        
        /// <summary>
        /// Draws one cell: icon, amount and two overlays. Dim is on when the item has no stock or
        /// shares its effect type with either committed item, the edited slot's own item included.
        /// Select is on only for the item whose id matches the committed item of the slot being
        /// edited.
        /// </summary>
        private void RenderIngameItems(GameObject go, object value)
        {
			IngameItem data = value as IngameItem;
            UI.Find<UITexture>(go, string.Empty).mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", data.resourceInfo.imageSmallFileName);
			UI.Find<UILabel>(go, "Amount").text = data.amount.ToString();
			
			// Refreshing here keeps the cached data in step with selectItem1/selectItem2 for
			// SetButton.
			selectIngameItem1 = (selectItem1 != null)? selectItem1.GetComponent<DataHolder>().Data as IngameItem : null;			
			selectIngameItem2 = (selectItem2 != null)? selectItem2.GetComponent<DataHolder>().Data as IngameItem : null;
			
			bool bIsEquilItem = false;
			bool bIsEquilItem2 = false;
			
			bIsEquilItem = (selectIngameItem1 != null && selectIngameItem1.effectType == data.effectType);
			bIsEquilItem2 = (selectIngameItem2 != null && selectIngameItem2.effectType == data.effectType);
			
			UI.Find(go, "Dim").SetActive( data.amount == 0 || bIsEquilItem ||  bIsEquilItem2);			
			if (itemPage == 1) 
			{
				UI.Find(go, "Select").SetActive(selectIngameItem1 != null && selectIngameItem1.id == data.id);
			} else 
			{
				UI.Find(go, "Select").SetActive(selectIngameItem2 != null && selectIngameItem2.id == data.id);
			}				
        }

		private void SetInfo()
		{
			// Normal stages show a localized label followed by the stage number; a BONUS stage
			// shows its difficulty name instead.
			if (selectData.stage.difficulty != MiniGameDifficultyEnum.BONUS) {
				Find<UILabel>("Frame/Title").Text(Localization.Get("mini_stage_text02") + selectData.stage.stageNumber);
			}else {
				Find<UILabel>("Frame/Title").Text(MiniGameDifficultyEnumUtils.ToLocalizedString(selectData.stage.difficulty));
			}
			
			// My Player
			Find<DataHolder>("Data/My/Card").Data = selectData.myPlayer;
			Find<UILabel>("Data/My/TeamName").text = selectData.myPlayer.DisplayName;
			Find<UILabel>("Data/My/Power").text = selectData.myPlayer.currentAbility.Total.ToString("N0");
			
			Find("Data/Item1/Texture").SetActive(false);
			Find("Data/Item2/Texture").SetActive(false);

			// Only the opponent panel for the current mode is shown; any mode other than BATTER
			// takes the strike (SO) path.
			Find("Data/Other/HR").SetActive(selectData.mode == MiniGameMode.BATTER);
			Find("Data/Other/SO").SetActive(selectData.mode == MiniGameMode.PITCHER);

			if (selectData.mode == MiniGameMode.BATTER)
			{
				SetInfo_HR();
			}
			else
			{
				SetInfo_SO();
			}
		}
		
		private void SetInfo_HR()
		{
			// The stage of a BATTER selection must be a HomerunDerbyGameStage; its AI player fills
			// the card, the name and the total ability.
			var aiData = (selectData.stage as HomerunDerbyGameStage).aiPlayer;
			
			Find<DataHolder>("Data/Other/HR/Card").Data = aiData;
			Find<UILabel>("Data/Other/HR/TeamName").text = aiData.DisplayName;
			Find<UILabel>("Data/Other/HR/Power").text = aiData.currentAbility.Total.ToString("N0");
		}

		private void SetInfo_SO()
		{
			// The stage must be a StrikeDerbyGameStage; its AI team supplies the logo of its
			// preferred team, the name and the power.
			var aiData = (selectData.stage as StrikeDerbyGameStage).aiTeam;

			SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/Other/SO/TeamLogo"), aiData.preferedTeam.Value);
			Find<UILabel>("Data/Other/SO/TeamName").text = aiData.name;
			Find<UILabel>("Data/Other/SO/Power").text = aiData.power.ToString("N0");
		}
		
		/// <summary>
		/// Shows the name and description of the pending pick, or empties both labels when nothing
		/// is picked or the cell holds no Item.
		/// </summary>
		private void SetDesc(GameObject go)
		{
			Item item = null;
			if (go != null) {
				item = go.GetComponent<DataHolder>().Data as Item;
			}
			
			if (item == null) {
				Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
				Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;
				return;
			}
			
			Find<UILabel>("ItemPanel/ItemsInfo/Title").text = item.resourceInfo.itemNameJp;
			Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = item.resourceInfo.description;				
			return;
		}

		/// <summary>
		/// Enables Apply, its label and its effect together. With a pick, the test reduces to
		/// amount != 0 and an effect type that differs from both committed items; for example, a
		/// pick with amount 2 and the same effect type as slot 2's item stays disabled. With no
		/// pick, Apply is enabled only when the slot already has a committed item, so applying
		/// clears that slot.
		/// </summary>
		private void SetButton(GameObject go)
		{			
			IngameItem ingameitem = null;
			if (go != null) {
				ingameitem = go.GetComponent<DataHolder>().Data as IngameItem;
			}	
			
			if (ingameitem != null) {
				bool bIsEquilItem = false;
				bool bIsEquilItem2 = false;
				
				bIsEquilItem = (selectIngameItem1 == null || selectIngameItem1.effectType != ingameitem.effectType);
				bIsEquilItem2 = (selectIngameItem2 == null || selectIngameItem2.effectType != ingameitem.effectType);
				
				Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = (ingameitem.amount == 0 || !bIsEquilItem ||  !bIsEquilItem2) == false;
				Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label").ButtonGrayed4((ingameitem.amount == 0 || !bIsEquilItem ||  !bIsEquilItem2) == false);
				Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set((ingameitem.amount == 0 || !bIsEquilItem ||  !bIsEquilItem2) == false);
				return;
			}
			
			GameObject dummyItem = (itemPage == 1)? selectItem1 : selectItem2;

			Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = (dummyItem != null);
			Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label").ButtonGrayed4((dummyItem != null));
			Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set((dummyItem != null));
		}
		
		/// <summary>
		/// Refreshes the cached slot data and each slot's icon. A committed item shows its small
		/// image, or the box image when that load returns null, and turns on the slot effect; an
		/// empty slot shows the placeholder sprite instead.
		/// </summary>
		private void SetItemButton()
		{
			selectIngameItem1 = (selectItem1 != null)? selectItem1.GetComponent<DataHolder>().Data as IngameItem : null;			
			selectIngameItem2 = (selectItem2 != null)? selectItem2.GetComponent<DataHolder>().Data as IngameItem : null;	
			

			if(selectIngameItem1 != null)
			{
				if( SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName) != null)
				{
					Find<UITexture>("Data/Item1/Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName);
				} else{
					Find<UITexture>("Data/Item1/Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");
				}
				
				Find("Data/Item1/Sprite").SetActive(false);
				Find("Data/Item1/Texture").SetActive(true);
				
				Find<EffectManager>("Data/Item1/Effect").Set(true);
			} else {
				Find<UITexture>("Data/Item1/Texture").mainTexture = null;
				
				Find("Data/Item1/Sprite").SetActive(true);
				Find<EffectManager>("Data/Item1/Effect").Set(false);
				Find("Data/Item1/Texture").SetActive(false);
			}
			
			if(selectIngameItem2 != null)
			{
				if( SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName) != null)
				{
					Find<UITexture>("Data/Item2/Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName);
				} else{
					Find<UITexture>("Data/Item2/Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");
				}
				
				Find("Data/Item2/Sprite").SetActive(false);
				Find("Data/Item2/Texture").SetActive(true);
				
				Find<EffectManager>("Data/Item2/Effect").Set(true);
			} else {
				Find<UITexture>("Data/Item2/Texture").mainTexture = null;
				
				Find("Data/Item2/Sprite").SetActive(true);
				Find<EffectManager>("Data/Item2/Effect").Set(false);
				Find("Data/Item2/Texture").SetActive(false);
			}
		}
		
		protected override void OnResult(PopupResults result)
		{	
			// Closing, including by the escape key, goes back to the player select popup with the
			// same selection and stage data.
			if (result == PopupResults.Close) {
				UIManager.Instance.Popup<MiniGameSelectPlayerPopup>().Open(selectData, miniStageData);
			}
			base.OnResult (result);
		}
		
		private IEnumerator GameStart()
		{
			// Loading stays on while the request runs; the finally block clears it when the
			// coroutine ends or an exception leaves it.
			Loading = true;
			try
			{
				IngameItem tmpItem1 = null;
				IngameItem tmpItem2 = null;
				
				if (selectItem1 != null) {
				 tmpItem1 = selectItem1.GetComponent<DataHolder>().Data as IngameItem;				
				}
				if (selectItem2 != null) {
				 tmpItem2 = selectItem2.GetComponent<DataHolder>().Data as IngameItem;				
				}

				MiniGameStartParam sendParam1 = new MiniGameStartParam();
				// Each slot sends its item id, or 0 when empty, in slot order: with only slot 2
				// holding item 7, the list is [0, 7].
				sendParam1.ingameItemTypeIds.Add((tmpItem1 != null) ? tmpItem1.id : 0);			
				sendParam1.ingameItemTypeIds.Add((tmpItem2 != null) ? tmpItem2.id : 0);
				MiniGameStartParam sendParam2 = new MiniGameStartParam();
				sendParam2.ingameItemTypeIds.Add((tmpItem2 != null) ? tmpItem2.id : 0);
				
				foreach (MiniGameStartParam sendParam in new MiniGameStartParam[2]{sendParam1, sendParam2}) {	
					HttpRequest httpReq = null; 
					
					// The reply is the start data of the selected mode's game.
					httpReq = selectData.mode == MiniGameMode.BATTER
						? HttpApi.OnResponse<MiniGameStartRespone_B>(HttpApi.Request("POST", "/mini-game-start", sendParam), RequestMiniGameStart)
						: HttpApi.OnResponse<MiniGameStartRespone_P>(HttpApi.Request("POST", "/mini-game-start", sendParam), RequestMiniGameStart);

					using (httpReq)
					{
						// Waits for the send to finish before the using block disposes the
						// request.
						yield return this.StartCoroutine(httpReq.Send());
					}
						
					// The break ends the loop after the first request, so only sendParam1, which
					// holds both slots' items, is sent.
					break;
				}
			}
			finally
			{
				Loading = false;
			}

			yield break;
		}
		
		/// <summary>
		/// Runs when the start request succeeds; the loading scene opens the mini-game view with
		/// the selected player and stage, the server's start data and the items chosen here.
		/// </summary>
		private void RequestMiniGameStart(MiniGameStartRespone respone)
		{
			// Pending picks are cleared; the committed items go into useItems in slot order, and
			// empty slots are skipped.
			dummyItem1 = null;
			dummyItem2 = null;
			selectData.respone = respone;
			selectData.useItems = new List<IngameItem>();
			if (selectItem1 != null) selectData.useItems.Add(selectItem1.GetComponent<DataHolder>().Data as IngameItem);
			if (selectItem2 != null) selectData.useItems.Add(selectItem2.GetComponent<DataHolder>().Data as IngameItem);
			UIManager.Instance.LoadLevel("LoadingScene", (object)new MiniGameLoadSceneParam()
			{
				sceneName = "MiniGame",
				viewName = "MiniGameView",
				selectData = selectData
			});
		}
			
		private class SelectItem
		{
			public int id = -1;
			public GameObject itemObj;
		}

		/// <summary>
		/// The escape key acts like closing, which reopens the player select popup through
		/// OnResult.
		/// </summary>
		internal override void OnEscapePressed ()
		{
			OnResult (PopupResults.Close);
		}
	}
}
