/*
 * Shows or hides its GameObject as the bound bool value changes.
 */
using UnityEngine;

namespace Valvador.Data {
public class GameObjectBinder : DataBindingTarget {

	[SerializeField]
	private BoolDataBinding isActive;
	
	protected override void BindAll ()
	{
		Bind<bool> (isActive, OnActiveChange);
	}
	void OnActiveChange(bool isActive) {
		gameObject.SetActive (isActive);
	}
}
}
