/*
 * Lets the player reorder the starting batters by tapping two rows. OnShow takes the builder from
 * the current LineupView's data holder and builds one row per starting batter, sorted by lineup
 * order. Rows cannot be tapped when the lineup is saved. The first tap selects a row and tapping
 * it again deselects it. Tapping a second row swaps the two: at once if either row has no player,
 * otherwise after OK in CompareLineupPlayerPopup. SwapPlayer updates the rows and the shared
 * builder, then refreshes team power and notifies LineupView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.View;
using Valvador;
using Valvador.Data;

namespace HRBall.Popup
{
	public class LineupBattingOrderPopup : NGUIPopup
	{
		List<LineupPlayerListItem> currentLineup;
		LineupBuilder builder;
		/// <summary>
		/// The first tapped row, waiting for a partner; null when nothing is selected.
		/// </summary>
		LineupPlayerListItem selectedItem = null;

		DataScrollPanel scrollPanel;

		public PopupState Open()
		{
			return ShowPopup();
		}

		protected override void OnFirstShow()
		{
			EventDelegate.Set(this.Find<UIButton>("Guide").onClick, OnClickGuide);

			scrollPanel = this.Find<DataScrollPanel>("Content/List/Scroll/Data");
			scrollPanel.AddChildEventListener(new DataEvents
				{
					OnClick = OnClickLineupPlayer
				}
			);
		}

		protected override void OnShow()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");

			// Requires the current view to be a LineupView, whose builder this popup edits
			// directly.
			var v = (UIManager.Instance.CurrentView as LineupView);
			var lineupDataHolder = v.LineupDataHolder;

			// A lineup whose changable flag is false counts as saved, and its rows get no
			// colliders so they cannot be tapped.
			var isSavedLineup = !lineupDataHolder.Lineup.changable;

			builder = lineupDataHolder.Builder;

			currentLineup = new List<LineupPlayerListItem>();

			foreach (var p in builder.lineupPlayers.FindAll((p) => p.lineupOrder.IsBatter() && p.lineupOrder.IsStarter()))
			{
				var item = new LineupPlayerListItem();
				item.lineupType = builder.lineupType;
				item.lineupBuilder = builder;
				item.lineupPlayer = p;
				item.player = CommonData.FindPlayer(p.playerId) as Player;
				item.selected = false;
				item.selectionText = true;
				item.colliderEnabled = !isSavedLineup;

				currentLineup.Add(item);
			}

			selectedItem = null;
			// Sorted so the rows appear in batting order regardless of the builder's list order.
			currentLineup.Sort((x, y) => x.lineupPlayer.lineupOrder.CompareTo(y.lineupPlayer.lineupOrder));
			scrollPanel.GetComponent<DataHolder>().Data = currentLineup;

			OnChange();
		}

		void OnSyncPlayers()
		{
			// Before the first show the builder is null and there are no rows to update.
			if (builder != null)
			{
				foreach (var i in currentLineup)
				{
					i.player = builder.GetPlayer(i.lineupPlayer.playerId);
				}

				scrollPanel.Redraw();
			}
		}

		void OnClickGuide()
		{
			UIManager.Instance.Popup<GuidePopup>().Open("BattingOrder");
		}

		void OnClickLineupPlayer(DataEventSource source)
		{
			var holder = source as DataHolder;
			var item = (LineupPlayerListItem)holder.Data;

			if (item.selected)
			{
				item.selected = false;
				selectedItem = null;
				scrollPanel.Redraw();
			}
			else
			{
				if (selectedItem == null)
				{
					item.selected = true;
					selectedItem = item;
					scrollPanel.Redraw();
				}
				else
				{
					// If either row has no player, there is nothing to compare and the swap
					// happens immediately.
					if (selectedItem.player != null && item.player != null)
					{
						var popup = UIManager.Instance.Popup<CompareLineupPlayerPopup>().OpenSwapOrder(builder, selectedItem.player.id, item.player.id);
						// The swap runs only if the comparison is confirmed; on cancel, the first
						// row stays selected.
						popup.OnOK = p => SwapPlayer(item);
					}
					else
					{
						SwapPlayer(item);
					}
				}
			}
		}

		/// <summary>
		/// The two row objects keep their places in the list and trade their player and lineup
		/// entry. The builder then swaps the order of the two entries, and the selection is
		/// cleared.
		/// </summary>
		void SwapPlayer(LineupPlayerListItem item)
		{
			// swap
			var lineupPlayer = item.lineupPlayer;
			var lineupPlayer2 = selectedItem.lineupPlayer;

			var player = item.player;
			var player2 = selectedItem.player;

			item.player = player2;
			item.lineupPlayer = lineupPlayer2;

			selectedItem.player = player;
			selectedItem.lineupPlayer = lineupPlayer;

			builder.SwapLineupOrder(item.lineupPlayer, selectedItem.lineupPlayer);

			selectedItem.selected = false;
			selectedItem = null;

			scrollPanel.Redraw();
			OnChange();

			// Tells LineupView that the order changed, after the builder has already been updated.
			LineupView.OnChangeOrder();
		}

		void OnChange()
		{
			this.Find<UILabel>("Content/TP/Label").Text("{0:#,##0}", builder.TeamPower);
		}
	}
}
