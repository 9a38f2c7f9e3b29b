/*
 * Feeds a float data binding into the required sibling UIProgressBar, which BindAll fetches before
 * binding.
 */
using Valvador.Data;
using UnityEngine;

namespace Valvador.NGUI
{
	[RequireComponent (typeof(UIProgressBar))]
	public class ProgressBarBinder : DataBindingTarget
	{
		[SerializeField] private SimpleDataBinding value;

		private UIProgressBar progressBar;

		protected override void BindAll ()
		{
			progressBar = GetComponent<UIProgressBar> ();
			Bind<float> (value, OnValueChange);
		}

		private void OnValueChange (float value)
		{
			progressBar.value = value;
		}
	}
}
