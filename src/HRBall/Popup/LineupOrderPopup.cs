/*
 * Lets the user swap players between the lineup and the inventory of unused players, one tab at a
 * time: batters, starting pitchers and relief pitchers. OnShow takes the lineup builder from the
 * current LineupView, resets the per-tab filter and sort options, collects as inventory the
 * NORMAL-status players the builder does not hold, and opens the Batter tab. A swap needs one
 * lineup slot and one inventory player, picked in either order; the click and selection handlers
 * detect the pair and pass it to OnSubstitutePlayer. OnSubstitutePlayer blocks a player whose
 * person is already in another slot, fills an empty slot at once and otherwise asks for
 * confirmation in a compare popup. A confirmed swap updates the builder and both lists, refreshes
 * team power and notifies LineupView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

using HRBall.DataModel;
using HRBall.Common;
using HRBall.View;
using HRBall.Components;


namespace HRBall.Popup
{
	public class LineupOrderPopup : NGUIPopup
	{
		[SerializeField] private DataScrollPanel lineupList;
		[SerializeField] private PlayerCardList inventoryList;
		[SerializeField] private DataHolder selectedPlayer;

		/// <summary>
		/// Valid only after OnShow has set lineupDataHolder.
		/// </summary>
		public LineupBuilder	Builder { get { return lineupDataHolder.Builder; } }

		LineupDataHolder	lineupDataHolder;
		/// <summary>
		/// Lineup slot picked by the user; null means none. It is cleared on each tab change and
		/// after each substitution.
		/// </summary>
		LineupPlayer		selectedLineupPlayer;
		/// <summary>
		/// Players that can be swapped in: not already in the builder and with NORMAL status.
		/// </summary>
		List<Player>		inventoryPlayers;
		Tabs				currentTab;

		private enum Tabs
		{
			Batter,
			StartingPitcher,
			ReliefPitcher,
		}
		
		public PopupState Open()
		{
			return ShowPopup<Lineup>();
		}

		//--------------------------------------------------------------
		// UIBase
		//--------------------------------------------------------------
		protected override void OnFirstShow()
		{
			// Tab clicks pass true so the filter and sort of the tab being left are saved before
			// switching.
			LayerUtils.SetupTabs<Tabs>(this, (go, tab) => { SetCurrentTab(tab, true); });

			lineupList.OnCreateItem = OnCreateLineupPlayer;
			lineupList.RenderItem = OnDrawLineupPlayer;
			lineupList.AddChildEventListener(new DataEvents()
			{ OnClick = OnClickLineupPlayer });

			inventoryList.OnSelectionChange = OnInventorySelectionChange;
		}

		class TabOptions
		{
			internal PlayerFilter filter;
			internal PlayerSortOption sortOption;
		}

		/// <summary>
		/// Filter and sort remembered per tab, so returning to a tab restores the inventory list's
		/// settings.
		/// </summary>
		Dictionary<Tabs, TabOptions>	tabOptions = new Dictionary<Tabs, TabOptions>();

		protected override void OnShow()
		{
			lineupDataHolder = (UIManager.Instance.CurrentView as LineupView).LineupDataHolder;

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");

			// Recreated on every show, so each opening starts with default options on all tabs.
			foreach (var t in Enum.GetValues(typeof(Tabs)))
				tabOptions[(Tabs)t] = new TabOptions();

			selectedPlayer.GetComponent<PlayerDetail>().InfoRenderer.SkillRenderer.LineupBuilder = Builder;

			inventoryPlayers = CommonData.players.FindAll(p =>
			                                              Builder.GetPlayer(p.id) == null && p.status == PlayerStatus.NORMAL);
			// false because the options were just reset and there is nothing to save from the
			// previous tab.
			SetCurrentTab(Tabs.Batter, false);

			selectedPlayer.GetComponent<PlayerDetail>().SkillGroup = PlayerSkillGroup.Ability;

			OnChange();
		}

		void OnSyncPlayers()
		{
			// After a sync the detail panel is re-pointed at the refreshed Player object, found by
			// id, so it does not show stale data.
			inventoryPlayers = CommonData.RefreshPlayerList(inventoryPlayers);
			inventoryList.Players = inventoryPlayers;
			lineupList.Redraw();
			
			if (selectedPlayer.Data != null)
				SetSelectedPlayer(CommonData.FindPlayer((selectedPlayer.Data as Player).id));
		}

		private void OnChange()
		{
			// Team power with thousands separators, e.g. 1234567 shows as "1,234,567".
			this.Find<UILabel>("TP/Label").Text("{0:#,##0}", Builder.TeamPower);
		}

		void OnCreateLineupPlayer(GameObject go)
		{
			go.GetComponent<PlayerCardSlot>().Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
		}

		void SetSelectedPlayer(Player player)
		{
			// isEmpty is true when there is no player or the player already belongs to the lineup;
			// in those cases the big-card long press is disabled and the title uses text05 rather
			// than text06.
			bool isEmpty = player == null || Builder.GetPlayer(player.id) != null;

			selectedPlayer.Data = player;
			selectedPlayer.GetComponent<PlayerDetail>().Card.LongPressAction =
				isEmpty ? PlayerRenderer.LongPressActions.None : PlayerRenderer.LongPressActions.UnreleasableBigCard;

			Find("Selection/Title").SetActive(player != null);
			this.Find<UILabel>("Selection/Title").text =
				Localization.Get(isEmpty ? "lineup_popup_changeOrder_text05" : "lineup_popup_changeOrder_text06");
		}

		//--------------------------------------------------------------
		//  Tabs
		//--------------------------------------------------------------

		void SetCurrentTab(Tabs tab, bool backupOption)
		{
			if (backupOption)
			{
				// Must run before currentTab changes, because it saves into the outgoing tab's
				// entry.
				var options = tabOptions[currentTab];
				options.filter = inventoryList.Filter;
				options.sortOption = inventoryList.SortOption;
			}

			currentTab = tab;
			LayerUtils.SelectTab<Tabs>(this, tab);

			selectedLineupPlayer = null;

			var fType = PlayerFilterType.Batter;
			var options_ = tabOptions[currentTab];
			List<LineupPlayer>	list = null;
			switch (currentTab)
			{
			case Tabs.Batter:
				fType = PlayerFilterType.Batter;
				// Each tab shows only its share of the slots: batters; pitchers with a starter
				// order; pitchers without one.
				list = Builder.lineupPlayers.FindAll(lp => lp.lineupOrder.IsBatter());
				break;

			case Tabs.StartingPitcher:
				fType = PlayerFilterType.StartingPitcher;
				list = Builder.lineupPlayers.FindAll(lp => lp.lineupOrder.IsPitcher() && lp.lineupOrder.IsStarter());
				break;

			case Tabs.ReliefPitcher:
				fType = PlayerFilterType.ReliefPitcher;
				list = Builder.lineupPlayers.FindAll(lp => lp.lineupOrder.IsPitcher() && !lp.lineupOrder.IsStarter());
				break;
			}

			// Sorted by lineupOrder so slots appear in order, e.g. batting order 1 through 9.
			if (list != null)
				list.Sort((x, y) => x.lineupOrder.CompareTo(y.lineupOrder));
			lineupList.GetComponent<DataHolder>().Data = list;
			lineupList.ResetPosition();

			inventoryList.Init(inventoryPlayers, fType, options_.filter, options_.sortOption, true, true);

			SetSelectedPlayer(null);
		}
		
		//--------------------------------------------------------------
		//  LineupPlayer
		//--------------------------------------------------------------
		
		class LineupPlayerWidgets
		{
			internal GameObject	selection;
			internal GameObject	order;
			internal UILabel	orderLabel;
			internal GameObject	lineupPosition;
			internal UISprite	lineupPositionBg;
			internal UILabel	lineupPositionLabel;
			internal GameObject	lineupPosition2;
			internal UILabel	lineupPosition2Label;
		}

		/// <summary>
		/// Widget lookups are cached in the DataHolder's Tag the first time an item is drawn, so
		/// reused list items skip the Find calls. Starters show their order number and a position
		/// badge whose background shows whether the player fits the position. Other slots show only
		/// a position label, drawn in red when the slot is empty or the player does not fit.
		/// </summary>
		void OnDrawLineupPlayer(GameObject go, object value)
		{
			var lineupPlayer = value as LineupPlayer;
			var order = lineupPlayer.lineupOrder;
			var position = lineupPlayer.lineupPosition;
			var orderInt = order.GetOrder();
			var isStarter = order.IsStarter();

			var playerId = lineupPlayer.playerId;
			// A playerId of 0 marks an empty slot, which is drawn as not fitting.
			var player = playerId != 0 ? CommonData.FindPlayer(playerId) : null;

			var holder = go.GetComponent<DataHolder>().Tag as LineupPlayerWidgets;
			if (holder == null)
			{
				holder = new LineupPlayerWidgets();
				holder.selection = go.Find("Selection");
				holder.order = go.Find("Order");
				holder.orderLabel = holder.order.GetComponent<UILabel>();

				holder.lineupPosition = go.Find("LineupPosition");
				holder.lineupPositionBg = holder.lineupPosition.GetComponent<UISprite>();
				holder.lineupPositionLabel = go.Find<UILabel>("LineupPosition/Label");

				holder.lineupPosition2 = go.Find("LineupPosition2");
				// This label is on the LineupPosition2 object itself, not on a child.
				holder.lineupPosition2Label = go.Find<UILabel>("LineupPosition2");

				go.GetComponent<DataHolder>().Tag = holder;
			}

			holder.selection.SetActive(lineupPlayer == selectedLineupPlayer);
			if (isStarter)
			{
				holder.orderLabel.text = orderInt.ToString();
				holder.lineupPositionLabel.text = position.ToLocalizedString(true);
				SpriteStyles.PositionBg(holder.lineupPositionBg, player != null && position.IsFit(player));
			}
			else
			{
				holder.lineupPosition2Label.text = position.ToLocalizedString(false);
				holder.lineupPosition2Label.color = player == null || !position.IsFit(player) ? Color.red : Color.white;
			}
			// Only one of the two position displays is active at a time, chosen by whether the
			// slot is a starter.
			holder.order.SetActive(isStarter);
			holder.lineupPosition.SetActive(isStarter);
			holder.lineupPosition2.SetActive(!isStarter);
		}

		void SelectLineupPlayer(LineupPlayer lineupPlayer)
		{
			// Reselecting the current slot is a no-op; otherwise the list is redrawn so the
			// selection marker moves.
			if (selectedLineupPlayer != lineupPlayer)
			{
				selectedLineupPlayer = lineupPlayer;
				lineupList.Redraw();

				SetSelectedPlayer(lineupPlayer != null ? CommonData.FindPlayer(lineupPlayer.playerId) : null);
			}
		}

		void OnClickLineupPlayer(DataEventSource source)
		{
			var lineupPlayer = (LineupPlayer)(source as DataHolder).Data;

			// With no slot picked, a click either completes a swap with the already-picked
			// inventory player or just selects the slot. Clicking the picked slot again deselects
			// it, and clicking another slot moves the selection there.
			if (selectedLineupPlayer == null)
			{
				if (inventoryList.Selections.Count > 0)
					OnSubstitutePlayer(lineupPlayer, inventoryList.Selections[0]);
				else
					SelectLineupPlayer(lineupPlayer);
			}
			else if (lineupPlayer == selectedLineupPlayer)
			{
				SelectLineupPlayer(null);
			}
			else
			{
				SelectLineupPlayer(lineupPlayer);
			}
		}

		void OnInventorySelectionChange()
		{
			// A slot picked first and an inventory player picked now completes the swap, and the
			// inventory pick is then cleared. With no slot picked, the detail panel follows the
			// inventory pick. If a slot is picked and the inventory pick is removed, nothing
			// changes.
			if (selectedLineupPlayer != null && inventoryList.Selections.Count > 0)
			{
				OnSubstitutePlayer(selectedLineupPlayer, inventoryList.Selections[0]);
				inventoryList.ClearSelection();
			}
			else
			{
				if (selectedLineupPlayer == null)
				{
					if (inventoryList.Selections.Count == 0)
						SetSelectedPlayer(null);
					else
						SetSelectedPlayer(inventoryList.Selections[0]);
				}
			}
		}

		/// <summary>
		/// player is the outgoing player, or null for an empty slot. The outgoing player takes the
		/// incoming player's place in the inventory list; with an empty slot, the incoming player
		/// is simply removed from it.
		/// </summary>
		private void SubstitutePlayer(Player player, LineupPlayer lineupPlayer, Player inventoryPlayer)
		{
			selectedLineupPlayer = null;

			Builder.SubstitutePlayer(lineupPlayer, inventoryPlayer);
			lineupList.Redraw();
			inventoryList.ClearSelection();
			if (player == null)
			{
				inventoryList.RemovePlayer(inventoryPlayer);
			}
			else
			{
				inventoryList.ReplacePlayer(inventoryPlayer, player);
			}

			OnChange();

			SetSelectedPlayer(null);

			LineupView.OnChangeOrder();
		}

		private void OnSubstitutePlayer(LineupPlayer lineupPlayer, Player inventoryPlayer)
		{
			// Outgoing player; null when the slot is empty.
			var player = lineupPlayer.playerId == 0 ? null : Builder.GetPlayer(lineupPlayer.playerId);

			foreach (var lp in Builder.lineupPlayers)
			{
				// The target slot itself is skipped, so a slot's current player never blocks its
				// own replacement.
				if (lp.lineupOrder != lineupPlayer.lineupOrder)
				{
					var p = Builder.GetPlayer(lp.playerId);
					// Duplicates are matched by personCode, so another card of the same person
					// already in any other slot blocks the swap.
					if (p != null && p.PlayerOrigin.personCode == inventoryPlayer.PlayerOrigin.personCode)
					{
						string position;
						switch (lp.lineupPosition)
						{
						// The message names the conflicting slot; starting pitchers and batting
						// slots include their order number, e.g. "batting 3rd".
						case LineupPosition.BP:
							position = Localization.Get("common_position_batter_pinchhitter");
							break;
						case LineupPosition.SP:
							position = string.Format(Localization.Get("common_position_pitcher_startingOrder"), lp.lineupOrder.GetOrder());
							break;
						case LineupPosition.RP:
							position = Localization.Get("common_position_pitcher_reliefe");
							break;
						case LineupPosition.CL:
							position = Localization.Get("common_position_pitcher_closing");
							break;
						default:
							position = string.Format(Localization.Get("common_postion_battingLineup"), lp.lineupOrder.GetOrder());
							break;
						}
						var message =
							Localization.Get("lineup_popup_overlap_text01") + "\n\n" +
								string.Format(Localization.Get("lineup_popup_overlap_text02"), inventoryPlayer.DisplayName, position);
						HRBallUIManager.Instance.MessagePopup.Open(message, false);
						return;
					}
				}
			}
			
			// An empty slot is filled at once, without the compare popup.
			if (lineupPlayer.playerId == 0)
			{
				SubstitutePlayer(null, lineupPlayer, inventoryPlayer);
				return;
			}

			var popup = Valvador.UI.UIManager.Instance.Popup<CompareLineupPlayerPopup>()
				.OpenSubstitute(Builder, player.id, inventoryPlayer);
			// The swap is applied only when the compare popup reports OK; cancelling leaves the
			// builder unchanged.
			popup.OnOK = (p) =>
			{
				SubstitutePlayer(player, lineupPlayer, inventoryPlayer);
			};
		}
	}
}
