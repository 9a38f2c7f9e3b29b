/*
 * Plays the Cube_01 clip, stopping any running clip first, on Play or when the 1 key is pressed,
 * and logs when the child CubeEffect reports that it has finished.
 */
using UnityEngine;

public class MgrCubeEffect : MonoBehaviour
{
	[SerializeField]
	private Animation ani;

	private CubeEffect cubeEffectComp;

	/// Use this for initialization
	private void Start ()
	{
		cubeEffectComp = GetComponentInChildren<CubeEffect>();
		// With no child CubeEffect the finish log never appears.
		if(cubeEffectComp != null)
		{
			cubeEffectComp.onFinished = this.OnAnimationFinished;
		}
	}
	
	/// Update is called once per frame
	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Alpha1))
		{
			Play();
		}
	}

	public void Play()
	{
		if (ani.isPlaying)
			ani.Stop();

		ani.Play("Cube_01");
	}

	private void OnAnimationFinished()
	{
		Debug.Log("Cube OnAnimationFinished");
	}
}
