/*
 * Concrete player card list for Player objects. It filters through PlayerFilter.MatchesPlayer,
 * sets up each card as it is created, keeps the selection matched by player id, and opens filter
 * and sort popups whose results are written back through Filter and SortOption, which redraw the
 * list.
 */
using System;
using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.UI;

namespace HRBall.Components {
    public class PlayerCardList : PlayerCardListView<Player> {
#pragma warning disable 649
        [UnityEngine.SerializeField]
        bool playingTagVisible;
        [UnityEngine.SerializeField]
        bool lineupFilterEnabled;
        [UnityEngine.SerializeField]
        PlayerRenderer.LongPressActions longPressAction = PlayerRenderer.LongPressActions.BigCard;
#pragma warning restore 649

        /// <summary>
        /// Swaps in a new object for the stored player with the same id; does nothing when the list
        /// is unset or the id is absent.
        /// </summary>
        public void RefreshPlayer(Player player) {
            if (players != null) {
                var pid = player.id;
                var i = players.FindIndex(p => p.id == pid);

                if(i >= 0) {
                    players[i] = player;

                    UpdateList();
                }
            }
        }

        public void SelectPlayer(long playerId) {
            var player = CommonData.FindPlayer(playerId);

            // The base SelectPlayer only selects players in the currently displayed list, so a
            // player found here can still stay unselected.
            if (player != null)
                SelectPlayer(player);
        }

        override protected Predicate<Player> GetFilterPredicate(PlayerFilter filter) {
            return filter.MatchesPlayer;
        }

        override protected void OnCreateItem(UnityEngine.GameObject go) {
            // A list item is either a PlayerRenderer itself or a slot holding one.
            var card = go.GetComponent<PlayerRenderer>() ?? go.GetComponent<PlayerCardSlot>().Card;

            card.PlayerStatusVisible = playingTagVisible;
            card.LongPressAction = longPressAction;
        }

        /// <summary>
        /// Matches by id, so players replaced through RefreshPlayer stay selected. The selection is
        /// rebuilt from the filtered instances in filtered order, which drops any selected players
        /// the filter hides.
        /// </summary>
        override protected void RefreshSelection(List<Player> filtered) {
            var selection = filtered.FindAll(p => selections.FindIndex(p2 => p2.id == p.id) >= 0);

            selections.Clear();
            selections.AddRange(selection);
        }

        protected override void OnClickFilter() {
            // Starts from the current filter or a fresh one for the list's filter type; the popup
            // result is applied only on OK.
            var preState = UIManager.Instance.Popup<PlayerFilterPopup>().Open(Filter ?? new PlayerFilter(filterType), AvailableFilterValues, lineupFilterEnabled);

            preState.OnOK = p => {
                Filter = preState.ResultParam;
            };
        }

        protected override void OnClickSort() {
            var preState = UIManager.Instance.Popup<PlayerSortPopup>().Open(SortOption);

            preState.OnOK = p => {
                SortOption = preState.ResultParam;
            };
        }
    }
}
