/*
 * Lets the user pick one player for a mini game before the ready step. Open stores the lobby
 * selection and stage data, shows the layer, then fills a list with either batters or non-batters
 * whose status is NORMAL and preselects the lobby's current player. Each selection change updates
 * the bottom slot and the Next button. Next writes the first selected player back into the shared
 * selection data, opens MiniGameReadyPopup with the same data and closes this popup. Cancelling or
 * pressing escape with nothing selected tells the lobby view to clear its selected player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using HRBall.Components;
using Valvador.Data;
using HRBall.View;

namespace HRBall.Popup {
	public class MiniGameSelectPlayerPopup : NGUIPopup
	{	
		[SerializeField] private PlayerCardList inventoryList;

		private MiniGameSelectLobbyData selectData;
		private MiniGameData miniStageData;
		private List<Player> inventoryPlayers;

		public MiniGameSelectPlayerPopup()
		{
		}
		
		/// <summary>
		/// SetInfo runs after ShowLayer, so the list and labels are rebuilt on every Open.
		/// </summary>
		public PopupState Open(MiniGameSelectLobbyData selectData, MiniGameData miniStageData) {
			this.selectData = selectData;
			this.miniStageData = miniStageData;

			ShowLayer();
			SetInfo();

			return state;
		}
		
		protected override void OnFirstShow() {
			// Adding the handler here and not in Open keeps repeated opens from attaching
			// OnClickNext again, given that this hook runs only on the first show.
			EventDelegate.Add (this.Find<UIButton>("NextBtn").onClick, OnClickNext);
		}

		private void SetInfo() {
			SetInventoryPlayers();

			string title = string.Empty;
			if(this.selectData.mode == MiniGameMode.BATTER) {
				title = Localization.Get("mini_stage_title01");
				// The list filter follows the mode, the same split that SetInventoryPlayers
				// applies.
				inventoryList.Init(inventoryPlayers, PlayerFilterType.Batter, null, null, true, true);
			} else {
				title = Localization.Get("mini_stage_title02");
				inventoryList.Init(inventoryPlayers, PlayerFilterType.Pitcher, null, null, true, true);
			}
			this.Find<UILabel>("Frame/Title/Label").text = title;

			inventoryList.OnSelectionChange = OnClickPlayer;
			inventoryList.SelectPlayer(this.selectData.myPlayer);
			
			// The bottom slot starts with the lobby's current player, and then the Next button is
			// synced to the list's actual selection.
			this.Find<DataHolder>("PlayerList/BottomFrame/Selection").Data = this.selectData.myPlayer;
			
			SetNextBtnState();
		}

		private void SetInventoryPlayers() {
			if(this.selectData.mode == MiniGameMode.BATTER) {
				// Batter mode keeps players for which IsBatter is true; the other mode keeps the
				// rest, and both keep only NORMAL status.
				inventoryPlayers = CommonData.players.FindAll(p => {
					                                              return p.IsBatter && IsEnablePlayer(p);
				                 });
			} else {
				inventoryPlayers = CommonData.players.FindAll(p => {
					                                              return !p.IsBatter && IsEnablePlayer(p);
				                 });
			}
			
			// The count of filtered players is placed into a localized format string.
			this.Find<UILabel>("PlayerList/Label").text =  string.Format(Localization.Get("lineup_popup_changeOrder_text04"), inventoryPlayers.Count);
		}

		private bool IsEnablePlayer(Player player) {
			if(player.status == PlayerStatus.NORMAL) {
				return true;
			} else {
				return false;
			}
		}

		private void OnClickPlayer() {
			// The bottom slot follows the first selected player and is cleared when nothing is
			// selected.
			if(inventoryList.Selections.Count > 0) {
				this.Find<DataHolder>("PlayerList/BottomFrame/Selection").Data = inventoryList.Selections[0];
			} else {
				this.Find<DataHolder>("PlayerList/BottomFrame/Selection").Data = null;
			}
			
			SetNextBtnState();
		}

		private void SetNextBtnState() {
			// With no selection the button is disabled, its effect is turned off, and its label
			// turns grey (123,123,123) with a half-transparent black outline; otherwise it is
			// enabled with a white label and a blue outline.
			if(inventoryList.Selections.Count == 0) {
				this.Find<EffectManager>("NextBtn").Set(false);
				this.Find<UIButton>("NextBtn").isEnabled = false;
			
				this.Find<UILabel>("NextBtn/Label").color = new Color32 (123, 123, 123, 255);
				this.Find<UILabel>("NextBtn/Label").effectColor = new Color32 (0, 0, 0, 128);
		
			} else {
				this.Find<EffectManager>("NextBtn").Set(true);
				this.Find<UIButton>("NextBtn").isEnabled = true;

				this.Find<UILabel>("NextBtn/Label").color = new Color32 (255, 255, 255, 255);
				this.Find<UILabel>("NextBtn/Label").effectColor = new Color32 (0, 174, 255, 255);
			}
		}

		protected override void OnResult(PopupResults result) {
			// The lobby's chosen player is cleared only when the popup is cancelled with an empty
			// selection; the base handler runs in every case.
			if(result == PopupResults.Cancel && inventoryList.Selections.Count == 0) {
				(UIManager.Instance.CurrentView as MiniGameLobbyView).CancelSelectedPlayerParam();
			}
			
			base.OnResult(result);
		}
		
		private void OnClickNext() {
			// The button is already disabled when the selection is empty, so this guard only logs
			// and returns.
			if(inventoryList.Selections.Count <= 0) {
				Debug.LogError("not select player!!");
				return;
			}

			// The choice goes into the shared selectData object, which the ready popup receives
			// next.
			this.selectData.myPlayer = inventoryList.Selections[0];

			UIManager.Instance.Popup<MiniGameReadyPopup>().Open(selectData, miniStageData);
			Close();
		}
		
		override internal void OnEscapePressed() {
			// Escape is handled like Cancel, including the lobby clearing.
			OnResult(PopupResults.Cancel);
		}
	}
}
