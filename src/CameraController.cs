/*
 * Drives the camera through a hit sequence: a short positional shake, a timed follow of a target
 * through ThirdPersonCamera, and a tween back to the starting pose. It also plays a pitch-zone
 * tween in either direction. FollowLookAt is a coroutine that does nothing while the third-person
 * camera already has a target. Otherwise it records a rewind destination, picks a follow duration,
 * starts the shake, waits for Shake to finish, and then starts the follow clock. Update watches
 * that clock, raises onFollowEnd, and calls ReWind when the time is up; the tween end handlers
 * report completion through onRewindFinished and onShowPitchZone.
 */
using System.Collections;
using UnityEngine;
using HRBall.Simulation;

public class CameraController : MonoBehaviour
{
    #region define event

    public delegate void OnFollowEnd();

    public delegate void OnRewindFinished();

    public delegate void OnShowPitchZone(bool show);

    #endregion

    [SerializeField]private TweenTransform		tween_Rewind;
    [SerializeField]private TweenTransform		tween_PitchZone;
    [SerializeField]private Transform			target;
    [SerializeField]private ThirdPersonCamera	thirdPersonCamera;
    private bool								bShake = false;
    [SerializeField]private float				homerunFollowTime = 1.5f;
    [SerializeField]private float				defaultFollowTime = 0.5f;
    private float								shake = 0;
    [SerializeField]private float				shakeDuration = .1f;
    [SerializeField]private float				shakeAmount = .7f;
    [SerializeField]private float				decreaseFactor = 1;
    private Vector3								originalPos;
    private float								followTime;
    private bool								bCheckFollow = false;

    public OnFollowEnd onFollowEnd = null;
    public OnRewindFinished onRewindFinished = null;
    public OnShowPitchZone onShowPitchZone = null;

    private bool bTweening = false;
    public bool Tweening { get { return bTweening; } }
    /// <summary>
    /// Setting Shaking to true saves the current local position and restarts the countdown, so
    /// Shake can put the camera back at exactly that pose when the countdown runs out.
    /// </summary>
    public bool Shaking { get { return bShake; } set { bShake = value; if (bShake) { originalPos = transform.localPosition; shake = shakeDuration; } } }

    private float									startFollowTime = 0f;

    void Start()
    {
    }
	
    void Update()
    {
        if (bShake)
        {
            Shake();
        }

        if (startFollowTime > 0)
        {
            // When bCheckFollow was set by the BattedBall overload, onFollowEnd fires 0.2 seconds
            // before the follow ends and again at the end below. For example, a followTime of 1.5
            // gives calls at 1.3 and 1.5 seconds.
            if (bCheckFollow && Time.time - startFollowTime >= followTime - 0.2f)
            {
                bCheckFollow = false;
                if (onFollowEnd != null)
                {
                    onFollowEnd();
                }
            }

            if (Time.time - startFollowTime >= followTime)
            {
                // Clearing the start time stops this check from repeating, so ReWind runs once per
                // follow.
                startFollowTime = 0f;
                ReWind();

                if (onFollowEnd != null)
                {
                    onFollowEnd();
                }
            }
        }
    }

    private void Shake()
    {
        if (shake > 0)
        {
            transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            // The countdown drops by deltaTime times decreaseFactor each frame, so with
            // shakeDuration 0.1 and decreaseFactor 1 the shake lasts about 0.1 seconds.
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            bShake = false;
            shake = 0f;
            transform.localPosition = originalPos;
        }
    }
    
	public IEnumerator FollowLookAt (Transform target, bool isFollow = false)
    {
        if (thirdPersonCamera.target == null)
		{
            // Only the first call creates InitPos: a child of the camera's parent with zero local
            // offset and rotation, which becomes the fixed rewind destination.
            if (tween_Rewind != null && tween_Rewind.to == null)
            {
			    GameObject initCam;
			
			    initCam = new GameObject ("InitPos");

			    initCam.transform.parent = transform.parent;
			    initCam.transform.localPosition = Vector3.zero;
                initCam.transform.localRotation = Quaternion.identity;
			    tween_Rewind.to = initCam.transform;
            }

            if (isFollow)
            {
                followTime = homerunFollowTime;
            }
            else
            {
                followTime = defaultFollowTime;
            }

            Shaking = true;

            // Yields one frame at a time until Shake clears bShake, so the follow starts only
            // after the shake has settled.
            while(bShake)
            {
                yield return null;
            }

            startFollowTime = Time.time;

            thirdPersonCamera.SetTarget(target.gameObject, isFollow);
		}


	}

    public IEnumerator FollowLookAt(Transform target, BattedBall battedBall, bool isFollow = false)
    {
        if (thirdPersonCamera.target == null)
        {
            bCheckFollow = true;
            if (tween_Rewind != null && tween_Rewind.to == null)
            {
                GameObject initCam;

                initCam = new GameObject("InitPos");

                initCam.transform.parent = transform.parent;
                initCam.transform.localPosition = Vector3.zero;
                initCam.transform.localRotation = Quaternion.identity;
                tween_Rewind.to = initCam.transform;
            }

            if (isFollow)
            {
                // A ball that is not a home run is followed for its flight time plus 0.5 seconds.
                // A home run's follow ends 0.5 seconds before the fence crossing. Both times come
                // from BattedBall in wall-clock seconds, so an over-fence time of 2.0 gives a
                // followTime of 1.5.
                followTime = !battedBall.BallPath.IsHR ? battedBall.GetFlightTime() + 0.5f : battedBall.GetOverFenceTime() - 0.5f;
            }
            else
            {
                followTime = defaultFollowTime;
            }

            Shaking = true;

            while (bShake)
            {
                yield return null;
            }

            startFollowTime = Time.time;

            thirdPersonCamera.SetTarget(target.gameObject, isFollow);
        }
    }

    public void ReWind()
    {
        thirdPersonCamera.Reset();
        if (tween_Rewind != null)
		{
			// The tween runs from the camera's current transform to InitPos. When no tween is
			// assigned, onRewindFinished is raised at once instead.
			tween_Rewind.from = transform;
			tween_Rewind.ResetToBeginning ();
			tween_Rewind.Play (true);
		}
        else
        {
            if(onRewindFinished != null)
            {
                onRewindFinished();
            }
        }
    }

    public void ShowPitchZone(bool show)
    {
        // bTweening stays true until TweenEnd_PitchZone runs.
        bTweening = true;
        tween_PitchZone.Play(show);
    }

    public void TweenEnd_ReWind()
	{
        if(onRewindFinished != null)
        {
            onRewindFinished();
        }
    }

    public void TweenEnd_PitchZone(UITweener tweener)
    {
        bTweening = false;
        // The tween's play direction decides what is reported: Forward reports the zone as shown
        // and Reverse reports it as hidden.
        if (tweener.direction == AnimationOrTween.Direction.Forward)
        {
            if (onShowPitchZone != null)
            {
                onShowPitchZone(true);
            }
        }
        else if (tweener.direction == AnimationOrTween.Direction.Reverse)
        {
            if (onShowPitchZone != null)
            {
                onShowPitchZone(false);
            }
        }
    }

}
