/*
 * Plays a SoundManager sound by key when the chosen UI or lifecycle event reaches this GameObject.
 * Each event callback compares the event with the configured trigger and calls Play; hover, press
 * and click also require canPlay. mIsOver records the last hover or press state, so a repeated
 * identical event does not replay the sound.
 */
using UnityEngine;

public class CustomPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick = 0,
		OnMouseOver = 1,
		OnMouseOut = 2,
		OnPress = 3,
		OnRelease = 4,
		Custom = 5,
		OnEnable = 6,
		OnDisable = 7
	}

	public string key;

	[Range(0f, 1f)]
	public float volume = 1f;

	[Range(0f, 2f)]
	public float pitch = 1f;

	public Trigger trigger;

	/// <summary>
	/// Shared by the OnMouseOver and OnPress paths, so it holds whichever state that trigger
	/// tracks.
	/// </summary>
	private bool mIsOver;

	/// <summary>
	/// False when this component is disabled or a UIButton on the same object is not enabled; true
	/// when no UIButton is present.
	/// </summary>
	private bool canPlay
	{
		get
		{
			if (!base.enabled)
			{
				return false;
			}
			UIButton component = GetComponent<UIButton>();
			if (component == null)
			{
				return true;
			}
			return component.isEnabled;
		}
	}

	/// <summary>
	/// Enable and disable triggers play without consulting canPlay.
	/// </summary>
	private void OnEnable()
	{
		if (trigger == Trigger.OnEnable)
		{
			Play();
		}
	}

	private void OnDisable()
	{
		if (trigger == Trigger.OnDisable)
		{
			Play();
		}
	}

	private void OnHover(bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			// Only the OnMouseOver trigger filters out repeats; other triggers fall through to the
			// check below.
			if (mIsOver == isOver)
			{
				return;
			}
			mIsOver = isOver;
		}
		if (canPlay && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
		{
			Play();
		}
	}

	private void OnPress(bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			// For OnPress only a change of press state plays; OnRelease plays on every release
			// event.
			if (mIsOver == isPressed)
			{
				return;
			}
			mIsOver = isPressed;
		}
		if (canPlay && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			Play();
		}
	}

	private void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick)
		{
			Play();
		}
	}

	private void OnSelect(bool isSelected)
	{
		// Selection is forwarded as a hover on deselect, or on select only when the controller
		// scheme is active.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		{
			OnHover(isSelected);
		}
	}

	public void Play()
	{
		Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey(key, volume, pitch, false);
	}
}
