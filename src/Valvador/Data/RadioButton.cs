/*
 * Marks itself selected when the bound value equals its own Value, and writes that Value back when
 * clicked.
 */
using UnityEngine;
using System;
namespace Valvador.Data {
public class RadioButton : DataBindingTarget {
	[SerializeField]
	private SimpleDataBinding data;

	public string Value;
	public bool HttpPut;
	public GameObject Selected;
	public GameObject Unselected;

	Type dataType;
	object value;

	protected override void BindAll ()
	{
		Bind<object> (data, OnDataChange);
	}
	/// <summary>
	/// Runs once, after a member is bound. Strings are kept, enums are parsed by name, and other
	/// types are converted by type code, so "2" becomes the int 2.
	/// </summary>
	private void InitValue() {
		if (dataType == null && data.BindedDataMember != null) {
			dataType = data.BindedDataMember.Type;
			if (dataType == typeof(string)) {
				value = Value;
			} else if (dataType.IsEnum) {
				value = Enum.Parse (dataType, Value);
			} else {
				value = Convert.ChangeType (Value, Type.GetTypeCode (dataType));
			}
		}
	}
	bool EqualsValue(object v) {
		if (v == null) {
			return value == null;
		}
		return value.Equals (v);
	}
	void OnDataChange(object data) {
		InitValue ();

		var isSelected = EqualsValue (data);
		if (Selected != null) {
			Selected.SetActive (isSelected);
		}
		if (Unselected != null) {
			Unselected.SetActive (!isSelected);
		}
	}
	public void OnClick() {
		InitValue ();

		var dm = data.BindedDataMember;
		object old;
		// Writes only when the current value can be read and differs, so clicking the already
		// selected button sends nothing.
		if (dm != null && dm.TryGetValue (out old) && !EqualsValue (old)) {
			if (HttpPut) {
				dm.HttpPut (value);
			} else {
				dm.Value = value;
			}
		}
	}

}
}
