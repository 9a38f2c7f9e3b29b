/*
 * Drives a UILocalize key from a formatted string binding, setting the key and its Localization
 * text together.
 */
using Valvador.Data;
using UnityEngine;

namespace Valvador.NGUI
{
	[RequireComponent (typeof(UILocalize))]
	public class LocalizeBinder : DataBindingTarget
	{
		[SerializeField] private FormattedStringDataBinding key;

		private UILocalize localize;
		private string lastKey;

		protected override void BindAll ()
		{
			localize = GetComponent<UILocalize> ();
			// lastKey starts at the component's own key, so binding that same key skips the
			// lookup.
			lastKey = localize.key;

			Bind<string> (key, OnKeyChange);
		}

		private void OnKeyChange (string key)
		{
			if (lastKey != key) {
				localize.key = key;
				localize.value = Localization.Get (key);
				lastKey = key;
			}
		}
	}
}
