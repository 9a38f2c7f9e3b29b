/*
 * Keeps the sibling UIButton's enabled state in step with a bool data binding; BindAll caches the
 * button before binding so the change handler can use it.
 */
using UnityEngine;
using Valvador.Data;

namespace Valvador.NGUI {
	[RequireComponent(typeof(UIButton))]
	public class ButtonBinder : DataBindingTarget {
		
		[SerializeField] BoolDataBinding isEnabled;

		UIButton button;

		protected override void BindAll() {
			button = GetComponent<UIButton>();
			Bind<bool> (isEnabled, OnIsEnabledChange);
		}

		private void OnIsEnabledChange(bool isEnabled) {
			button.isEnabled = isEnabled;
		}
	}
}
