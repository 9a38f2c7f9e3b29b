/*
 * Generic base for scrolling, filterable, sortable and selectable lists of player cards drawn by a
 * DataPanel. Players holds the full list. UpdateList derives the shown list by applying the filter
 * type's filter, then the user filter, then the sort option, then pushes it into the panel's
 * DataHolder, updates the count label and prunes selections. Sort options are kept in a static
 * dictionary keyed by the transform's full path, so a choice persists across instances at the same
 * path. UpdateList does nothing before Awake, and Awake draws any players set earlier. Subclasses
 * supply the filter predicate, selection pruning, item setup and the filter and sort handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.Components {
    public abstract class PlayerCardListView<T> : MonoBehaviour {
#pragma warning disable 649
        [SerializeField]
        DataPanel dataPanel;
        [SerializeField]
        UIButton filterButton;
        [SerializeField]
        UIButton sortButton;
        [SerializeField]
        UILabel countLabel;
        [SerializeField]
        UILabel selectionLabel;
        [SerializeField]
        string countLocalization;
        [SerializeField]
        protected PlayerFilterType filterType;
        /// <summary>
        /// With 1, clicking another player replaces the selection; with a larger value, clicks
        /// beyond the limit are ignored.
        /// </summary>
        [SerializeField]
        int maxSelection = 1;
#pragma warning restore 649

        protected List<T> players;
        protected List<T> selections = new List<T>();

        /// <summary>
        /// Static, so it is shared by every list view of every T and outlives individual objects.
        /// </summary>
        static Dictionary<string, PlayerSortOption> sortOptions = new Dictionary<string, PlayerSortOption>();
        bool awaked;

        private PlayerFilter filter;

        #region public properties
        public List<T> Selections {
            get {
                return selections;
            }
        }

        public List<T> Players {
            get {
                return players;
            }
            set {
                // Keeps the current filter, sort, scroll position and selection while swapping the
                // list.
                Init(value, filterType, filter, sortOption, false, false);
            }
        }

        public PlayerFilter Filter {
            get {
                return filter;
            }
            set {
                filter = value;

                UpdateList();
                ResetPosition();
                UpdateFilterButton();
            }
        }

        PlayerSortOption sortOption {
            get {
                PlayerSortOption option;

                // Gives null when no option has been stored for this object's path.
                if (!sortOptions.TryGetValue(transform.GetFullPath(), out option))
                    return null;
                else
                    return option;
            }
            set {
                sortOptions[transform.GetFullPath()] = value;
            }
        }

        public PlayerSortOption SortOption {
            get {
                return sortOption;
            }
            set {
                sortOption = value;

                UpdateList();
                ResetPosition();
                UpdateSortButton();
            }
        }

        public PlayerFilter AvailableFilterValues { get; set; }

        public Action OnSelectionChange { get; set; }

        public DataPanel.RenderItemDelegate RenderItem {
            get {
                return dataPanel.RenderItem;
            }
            // Redraws at once so the new renderer takes effect on visible items.
            set {
                dataPanel.RenderItem = value;
                dataPanel.Redraw();
            }
        }
        #endregion

        public void ClearSelection() {
            if (selections.Count > 0) {
                selections.Clear();

                dataPanel.Redraw();
                FireOnChangeSelection();
            }
        }

        /// <summary>
        /// Redraws and notifies only when the player was actually selected.
        /// </summary>
        public void ClearSelection(T player) {
            if (selections.Remove(player)) {
                dataPanel.Redraw();
                FireOnChangeSelection();
            }
        }

        public void SelectPlayer(T player) {
            // Selects only players present in the displayed, filtered list and not already
            // selected; maxSelection is not checked here.
            if (!selections.Contains(player)) {
                var list = (List<T>) dataPanel.GetComponent<DataHolder>().Data;
                if (list != null && list.Contains(player)) {
                    selections.Add(player);

                    dataPanel.Redraw();
                    FireOnChangeSelection();
                }
            }
        }

        public void AddPlayer(T player) {
            // Creates the list on first add.
            if (players == null)
                players = new List<T>();

            players.Add(player);

            UpdateList();
        }

        public void RemovePlayer(T player) {
            if (players != null) {
                if (players.Remove(player)) {
                    UpdateList();
                }
            }
        }

        public void ReplacePlayer(T player1, T player2) {
            if (players != null) {
                var i = players.IndexOf(player1);
                if (i >= 0) {
                    players[i] = player2;

                    UpdateList();
                }
            }
        }

        public void SwapPlayer(T player1, T player2) {
            if (players != null) {
                var i1 = players.IndexOf(player1);
                var i2 = players.IndexOf(player2);

                // Both players must be in the full list; their positions in it are exchanged.
                if (i1 >= 0 && i2 >= 0) {
                    players[i2] = player1;
                    players[i1] = player2;

                    UpdateList();
                }
            }
        }

        public void Init(List<T> players, PlayerFilterType filterType, PlayerFilter filter, PlayerSortOption sortOption, bool resetPosition = true, bool clearSelection = true) {
            #region save last filter and sort options
            this.players = players;
            this.filterType = filterType;
            this.filter = filter;

            // A null sort option keeps the option already stored for this path, whereas the filter
            // is replaced even with null.
            if (sortOption != null)
                this.sortOption = sortOption;
            #endregion

            if (clearSelection)
                ClearSelection();

            UpdateList();
            UpdateFilterButton();
            UpdateSortButton();

            if (resetPosition)
                ResetPosition();
        }


        void Awake() {
            // Keeps a renderer already set on the panel and uses the default drawing only when
            // none is set.
            dataPanel.RenderItem = (RenderItem ?? OnDrawPlayer);
            dataPanel.OnCreateItem = OnCreateItem;
            dataPanel.AddChildEventListener(new DataEvents { OnClick = OnClickPlayer });
            
            if(filterButton != null)
                EventDelegate.Add(filterButton.onClick, OnClickFilter);
            
            if (sortButton != null)
                EventDelegate.Add(sortButton.onClick, OnClickSort);

            awaked = true;
            if (players != null)
                UpdateList();

            // Adds the scroll effect camera only once per object.
            if(GetComponent<ScrollViewEffectCamera>() == null)
                gameObject.AddComponent<ScrollViewEffectCamera>().ResetCamera();
        }

        public void ResetPosition() {
            if (dataPanel is DataScrollPanel) {
                (dataPanel as DataScrollPanel).ResetPosition();
            }
        }

        protected void FireOnChangeSelection() {
            if (selectionLabel != null)
                selectionLabel.text = selections.Count.ToString();

            if(OnSelectionChange != null)
                OnSelectionChange();
        }

        protected void UpdateList() {
            if (!awaked)
                return;

            // The count stays 0 when no player list is set.
            var count = 0;
            var list = players;

            // A null player list leaves the shown list null.
            if (players != null) {
                var emptyFilter = filter == null || filter.IsDefault;
                var emptySort = sortOption == null || sortOption.IsDefault;

                // When neither filter applies, list is still the same object as players, so
                // sorting below reorders the full list itself.
                if (filterType != PlayerFilterType.All)
                    list = list.FindAll(GetFilterPredicate(filterType.GetFilter()));

                if (!emptyFilter)
                    list = list.FindAll(GetFilterPredicate(filter));

                if (!emptySort)
                    list.Sort((IComparer<T>) sortOption);

                count = list.Count;
            }

            // The count is recorded so that change listeners fire only when pruning actually
            // removed selections.
            var selSize = selections.Count;
            if (selSize > 0) {
                if (list != null) {
                    RefreshSelection(list);
                } else {
                    selections.Clear();
                }
            }

			if (countLabel != null) {
				if (string.IsNullOrEmpty (countLocalization)) {
					countLabel.text = count.ToString ();
				} else {
					var localized = Localization.Get (countLocalization);
					// If the localized text has a placeholder, the count is formatted into it;
					// otherwise it is appended after a space.
					if (localized.Contains ("{")) {
						countLabel.Text (localized, count);
					} else {
						countLabel.Text ("{0} {1}", localized, count);
					}
				}
			}

            dataPanel.GetComponent<DataHolder>().Data = list;

            if (selSize != selections.Count)
                FireOnChangeSelection();
        }

        #region player predicate
        /// <summary>
        /// By default selections are kept while they are still in the full list, even if the filter
        /// hides them.
        /// </summary>
        virtual protected void RefreshSelection(List<T> filtered) {
            selections.RemoveAll(p => !players.Contains(p));
        }

        /// <summary>
        /// The default gives a null predicate, which List.FindAll rejects, so subclasses that use
        /// filtering must override this.
        /// </summary>
        virtual protected Predicate<T> GetFilterPredicate(PlayerFilter filter) {
            return null;
        }
        #endregion

        virtual protected void OnCreateItem(GameObject go) {
        }

        #region Filter & Sort

        virtual protected void OnClickFilter() {
        }

        virtual protected void OnClickSort() {
        }

        void UpdateFilterButton() {
            if (filterButton != null) {
            }
        }

        void UpdateSortButton() {
            if (sortButton != null) {
            }
        }

        #endregion

        #region render

        /// <summary>
        /// Default drawing: marks each item as selected when its value is in the selections.
        /// </summary>
        void OnDrawPlayer(GameObject go, object value) {
            go.GetComponent<ListItem>().Selected = selections.Contains((T)(value));
        }

        void OnClickPlayer(DataEventSource source) {
            var holder = source as DataHolder;
            var value = (T) holder.Data;

            // Clicking a selected player deselects it.
            if (selections.Contains(value)) {
                selections.Remove(value);
            } else {
                // With maxSelection 3 and three selected, a fourth click is ignored with no
                // redraw; with maxSelection 1 it replaces the current selection.
                if (selections.Count >= maxSelection) {
                    if (maxSelection != 1)
                        return;

                    selections.Clear();
                    selections.Add(value);
                } else {
                    selections.Add(value);
                }
            }

            dataPanel.Redraw();
            FireOnChangeSelection();
        }
        #endregion
    } //class PlayerCardListView
} //namespace HRBall.Components
