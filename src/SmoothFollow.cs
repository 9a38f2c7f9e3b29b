/*
 * Camera that faces its target every LateUpdate. In follow mode it also keeps the offset captured
 * by SetTarget, shifted along z by distance.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public GameObject target;
	public float distance = -5f;
	Vector3 offset;
	bool isFollow;

	void LateUpdate () {
		if (target == null) {
			return;		
		}

		// Without follow, the camera only turns to face the target.
		if (isFollow) {
			float currentAngle = target.transform.eulerAngles.y;
			Quaternion currentRotation = Quaternion.Euler (0, currentAngle, 0);
			transform.position = target.transform.position - currentRotation * offset;
			transform.position = target.transform.position - offset;
		}

		transform.LookAt (target.transform);
	}

	public void SetTarget(GameObject target, bool isFollow) {
		this.target = target;
		this.isFollow = isFollow;
		
		if (target != null) {
			// Position is the target minus the offset, so a distance of -5 places the camera 5
			// units further along +z than its starting offset.
			offset = target.transform.position - transform.position;
			offset.z+=distance;
		}
	}

	public void Reset() {
		target = null;
		isFollow = false;
	}
}
