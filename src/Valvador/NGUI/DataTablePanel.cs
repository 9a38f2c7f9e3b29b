/*
 * Keeps data panel children in data order under a UITable: each updated child moves to its index
 * among its siblings, and the table repositions once a data change ends.
 */
using UnityEngine;

namespace Valvador.NGUI {
	public class DataTablePanel : Valvador.Data.DataPanel {

		public UITable Table;
		
		private void Awake() {
			if (Table == null) {
				Table = GetComponent<UITable>();
			}
		}
		
		protected override void UpdateItem (int index, string key, GameObject child) {
			if (child.transform.GetSiblingIndex() != index) {
				child.transform.SetSiblingIndex(index);
			}
			base.UpdateItem (index, key, child);
		}
		
		protected override void OnEndDataChange () {
			if (Table != null) {
				Table.Reposition();
			}
		}
	}
}
