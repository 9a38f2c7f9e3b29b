using UnityEngine;
using System.Collections;

/// <summary>
/// Each retry waits a random delay within ±50% of the current interval, then grows the interval 1.5
/// times, capped at 20 seconds.
/// </summary>
public class ExponentialBackoff
{
	const float backoffMultiplier 			= 1.5f;
	const float backoffRandomizationFactor	= 0.5f;
	const float backoffInitialInterval		= 0.5f;
	const float backOffMaxInterval			= 20f;
	float retryInterval				= backoffInitialInterval;
	/// <summary>
	/// A polling loop gives up after this many seconds without a success.
	/// </summary>
	const float giveUpInterval		= 300f;
	float prevTime					= -1f;

	public void Reset()
	{
		retryInterval = backoffInitialInterval;
	}
	
	/// <summary>
	/// The delay before the next try, drawn and grown as in Backoff; valid turns false once no
	/// success (UpdatePrevTime) came for giveUpInterval seconds.
	/// </summary>
	public float GetDelayMillSec(out bool valid)
	{
		if (prevTime < 0f)
		{
			prevTime = Time.realtimeSinceStartup;
		}
		valid = Time.realtimeSinceStartup - prevTime < giveUpInterval;
		float delta = backoffRandomizationFactor * retryInterval;
		float delay = Random.Range(retryInterval - delta, retryInterval + delta);
		retryInterval = retryInterval >= (backOffMaxInterval / backoffMultiplier) ? backOffMaxInterval : retryInterval * backoffMultiplier;
		return delay * 1000f;
	}

	/// <summary>
	/// Marks a success: the give-up clock and the interval start again.
	/// </summary>
	public void UpdatePrevTime()
	{
		prevTime = Time.realtimeSinceStartup;
		Reset();
	}

	public IEnumerator Backoff()
	{
		float delta = backoffRandomizationFactor * retryInterval;
		// For an interval of 0.5 s this gives a delay between 0.25 s and 0.75 s.
		float delay = Random.Range(retryInterval - delta, retryInterval + delta);
		Debug.LogFormat("Retry after {0:0.000}s", delay);
		yield return new WaitForSeconds(delay);

		// Growth is only applied while the interval is below 20/1.5 s. Otherwise the interval
		// snaps to exactly 20 s.
		if (retryInterval >= (backOffMaxInterval / backoffMultiplier))
		{
			retryInterval = backOffMaxInterval;
		}
		else
		{
			retryInterval *= backoffMultiplier;
		}
	}
}
