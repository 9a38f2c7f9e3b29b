/*
 * Shows the Checked or Unchecked object for a bound bool and flips that bool when clicked.
 */
using UnityEngine;

namespace Valvador.Data {
public class ToggleButton : DataBindingTarget {

	[SerializeField]
	private BoolDataBinding isChecked;
	public bool HttpPut;
	public GameObject Checked;
	public GameObject Unchecked;

	protected override void BindAll ()
	{
		Bind<bool> (isChecked, OnIsCheckedChange);
	}
	void OnIsCheckedChange(bool isChecked) {
		if (Checked != null) {
			Checked.SetActive (isChecked);
		}
		if (Unchecked != null) {
			Unchecked.SetActive (!isChecked);
		}
	}
	public void OnClick() {
		var data = isChecked.BindedDataMember;
		bool old;
		// Writes the negation of the current value and leaves display changes to
		// OnIsCheckedChange. Nothing is written when the value cannot be read.
		if (data != null && data.TryGetValue (out old)) {
			if (HttpPut) {
				data.HttpPut ( ! old );
			} else {
				data.Value = ! old;
			}
		}
	}
}
}
