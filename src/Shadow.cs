using UnityEngine;

public class Shadow : MonoBehaviour {

	public Transform spine;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (spine == null) {
			return;		
		}
		// The small upward lift keeps the shadow just above the spine point rather than level with
		// it.
		transform.position = new Vector3(spine.position.x, spine.position.y + 0.01f, spine.position.z);
	}
}
