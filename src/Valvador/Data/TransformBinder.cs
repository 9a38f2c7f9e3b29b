/*
 * Drives its transform's local position, scale and Euler angles from three Vector3 bindings, each
 * applied independently as it changes.
 */
using UnityEngine;

namespace Valvador.Data {
public class TransformBinder : DataBindingTarget {

	[SerializeField]
	private SimpleDataBinding localPosition;
	[SerializeField]
	private SimpleDataBinding localScale;
	[SerializeField]
	private SimpleDataBinding localEulerAngles;

	protected override void BindAll()
	{
		Bind<Vector3> (localPosition, OnLocalPositionChange);
		Bind<Vector3> (localScale, OnLocalScaleChange);
		Bind<Vector3> (localEulerAngles, OnLocalEulerAnglesChange);
	}
	void OnLocalPositionChange(Vector3 vec) {
		transform.localPosition = vec;
	}
	void OnLocalScaleChange(Vector3 vec) {
		transform.localScale = vec;
	}
	/// <summary>
	/// Unity reads these angles in degrees.
	/// </summary>
	void OnLocalEulerAnglesChange(Vector3 vec) {
		transform.localEulerAngles = vec;
	}
}
}
