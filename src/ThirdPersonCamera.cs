/*
 * Camera that, when a target is set, turns to face it every LateUpdate. In follow mode it first
 * eases toward a point distanceUp above the target and distanceAway behind its facing.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour {
	public GameObject target;		
	public float distanceAway;					
	public float distanceUp;					
	public float smooth;							
	
	private Vector3 m_TargetPosition;				
	private bool isFollow;
	
	void LateUpdate () {
		if (target != null) {
			FollowTarget();
		}
	}

	public void SetTarget(GameObject target, bool isFollow) {
		this.target = target;
		this.isFollow = isFollow;
	}

	public void Reset() {
		target = null;
		isFollow = false;
	}

	void FollowTarget () {
		if (isFollow) {
			m_TargetPosition = target.transform.position + Vector3.up * distanceUp - target.transform.forward * distanceAway;			
			// Each frame covers deltaTime * smooth of the remaining gap: with smooth 5 at 60 fps,
			// that is about 8% per frame.
			transform.position = Vector3.Lerp (transform.position, m_TargetPosition, Time.deltaTime * smooth);
		}
		transform.LookAt (target.transform);
	}
}
