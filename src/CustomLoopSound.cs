/*
 * Plays one clip through an AudioSource it adds to its own GameObject, either looping until
 * stopped or repeating a set number of times, and can stop it after a fixed time. On the first
 * OnEnable, Initialize creates and configures the source from the SoundManager's SE volume and
 * mute state. OnEnable then starts plain playback or the PlayLoop coroutine, plus StopTimer when
 * playTime is positive; StopLoopSound ends both.
 */
using System.Collections;
using UnityEngine;

public class CustomLoopSound : MonoBehaviour
{
	public string key;

	/// <summary>
	/// Zero or less makes the AudioSource loop by itself; a positive value replays the clip that
	/// many times through PlayLoop.
	/// </summary>
	public int loopCycle;

	/// <summary>
	/// Seconds until StopLoopSound runs; zero or less starts no timer.
	/// </summary>
	public float playTime;

	private AudioSource audioSource;

	public bool isIngame;

	/// <summary>
	/// Runs only while audioSource is null, so volume, mute and clip are read once and later
	/// SoundManager changes do not reach an existing source.
	/// </summary>
	private void Initialize()
	{
		audioSource = base.gameObject.AddComponent<AudioSource>();
		audioSource.loop = loopCycle <= 0;
		audioSource.priority = 50;
		audioSource.pitch = 1f;
		audioSource.playOnAwake = false;
		// In game the SE volume is scaled to one fifth, e.g. seVolume 0.8 gives 0.16.
		audioSource.volume = ((!isIngame) ? Valvador.SingletonMonoBehaviour<SoundManager>.Instance.seVolume : (Valvador.SingletonMonoBehaviour<SoundManager>.Instance.seVolume * 0.2f));
		audioSource.mute = !Valvador.SingletonMonoBehaviour<SoundManager>.Instance.soundSEState;
		if (!string.IsNullOrEmpty(key))
		{
			audioSource.clip = Valvador.SingletonMonoBehaviour<SoundManager>.Instance.GetClipByKey(key);
		}
	}

	private void OnEnable()
	{
		if (audioSource == null)
		{
			Initialize();
		}
		// With no clip nothing plays, yet the stop timer below still starts when playTime is
		// positive.
		if (audioSource.clip != null)
		{
			if (loopCycle > 0)
			{
				StartCoroutine("PlayLoop");
			}
			else
			{
				audioSource.Play();
			}
		}
		if (playTime > 0f)
		{
			StartCoroutine("StopTimer");
		}
	}

	private IEnumerator PlayLoop()
	{
		for (int i = 0; i < loopCycle; i++)
		{
			audioSource.Play();
			// Each pass waits one clip length before replaying, so loopCycle 3 with a 2 s clip
			// runs about 6 s.
			yield return new WaitForSeconds(audioSource.clip.length);
		}
	}

	private IEnumerator StopTimer()
	{
		yield return new WaitForSeconds(playTime);
		StopLoopSound();
	}

	public void StopLoopSound()
	{
		// Stopped by name to match the string-based StartCoroutine; StopTimer keeps running if it
		// is still pending.
		StopCoroutine("PlayLoop");
		audioSource.Stop();
	}
}
