/*
 * Keeps data panel children in data order under a UIGrid: each updated child moves to its index
 * among its siblings, and the grid repositions once a data change ends.
 */
using UnityEngine;

namespace Valvador.NGUI {
	public class DataGridPanel : Valvador.Data.DataPanel {

		public UIGrid Grid;

		private void Awake() {
			if (Grid == null) {
				Grid = GetComponent<UIGrid>();
			}
		}

		protected override void UpdateItem (int index, string key, GameObject child) {
			if (child.transform.GetSiblingIndex() != index) {
				child.transform.SetSiblingIndex(index);
			}
			base.UpdateItem (index, key, child);
		}

		protected override void OnEndDataChange () {
			if (Grid != null) {
				Grid.Reposition();
			}
		}
	}
}
