using System;
using UnityEngine;

/// <summary>
/// The card chip's animation; its animation's last event calls OnAnimationFinished, which hands on to onFinished.
/// </summary>
public class CardChipEffect : MonoBehaviour
{
	public Action onFinished;

	private void OnAnimationFinished()
	{
		if (onFinished != null) onFinished();
	}
}
