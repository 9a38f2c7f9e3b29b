/*
 * Binds the text, color and enabled state of the required sibling UILabel to data bindings;
 * BindAll fetches the label before binding, and each callback writes its value straight onto the
 * label.
 */
using Valvador.Data;
using UnityEngine;

namespace Valvador.NGUI
{
	[RequireComponent (typeof(UILabel))]
	public class LabelBinder : DataBindingTarget
	{
		[SerializeField] private FormattedStringDataBinding text;
		[SerializeField] private SimpleDataBinding color;
		[SerializeField] private BoolDataBinding enable;

		private UILabel label;

		protected override void BindAll ()
		{
			label = GetComponent<UILabel> ();
			Bind<string> (text, OnTextChange);
			Bind<Color> (color, OnColorChange);
			Bind<bool> (enable, OnEnableChange);
		}

		private void OnTextChange (string text)
		{
			label.text = text;
		}

		private void OnColorChange (Color color)
		{
			label.color = color;
		}

		private void OnEnableChange (bool enable)
		{
			label.enabled = enable;
		}
	}
}
