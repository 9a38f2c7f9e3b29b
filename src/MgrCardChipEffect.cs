/*
 * Plays the card modeling and card chip animations together on Play or on the 1 key, and logs when
 * the child CardChipEffect reports that it has finished.
 */
using UnityEngine;

public class MgrCardChipEffect : MonoBehaviour
{
	[SerializeField]
	private Animation aniCardModeling;
	[SerializeField]
	private Animation aniCardChip;

private CardChipEffect cardChipComp;

	/// Use this for initialization
	private void Start ()
	{
		cardChipComp = GetComponentInChildren<CardChipEffect>();
		// Without a child CardChipEffect no finish callback is set, so nothing is logged.
		if(cardChipComp != null)
		{
			cardChipComp.onFinished = this.OnAnimationFinished;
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
		// Any running clip is stopped before Card_01 plays, and the same is done for the chip
		// animation before Card_03.
		if (aniCardModeling.isPlaying)
			aniCardModeling.Stop();
		aniCardModeling.Play("Card_01");
		
		if (aniCardChip.isPlaying)
			aniCardChip.Stop();
		aniCardChip.Play("Card_03");
	}

	private void OnAnimationFinished()
	{
		Debug.Log("CardChip OnAnimationFinished");
	}
}
