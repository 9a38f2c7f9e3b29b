using System;
using UnityEngine;

/// <summary>
/// The cube opening animation; its animation events call OnShow2D (the 2D result may show) and
/// OnAnimationFinished, which hand on to onShow2D and onFinished.
/// </summary>
public class CubeEffect : MonoBehaviour
{
	public Action onShow2D;
	public Action onFinished;

	private void OnShow2D()
	{
		if (onShow2D != null) onShow2D();
	}

	private void OnAnimationFinished()
	{
		if (onFinished != null) onFinished();
	}
}
