/*
 * Moves the character's left hand and head toward the incoming ball through Animator IK. SetTarget
 * places a catch point from the pitching manager and tweens both the IK point and the hand weight
 * toward it; OnAnimatorIK applies the weights each IK pass and starts the head look once the
 * decision time nearly runs out; Reset and ResetStage bring the point and weights back. Update
 * keeps the socket-to-ball offset current and parks the IK point on the ball while the hand weight
 * is zero.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class IKControl : MonoBehaviour {

    public TweenTransform ikTweenTransform;
    public bool ikActive = false;
    public Transform lookObj = null;

    public Transform ikPoint = null;
    public Transform initIKPoint = null;
    public Transform catchPointObj = null;

    public Transform ball;
    public Transform lhandSocket;

    private Animator animator;
    
    public float lhandWeight = 1;
    public float lookWeight = 0.5f;

    private Vector3 offset = Vector3.zero;
    MgrPitchingBall mgrPitchBall;

    public bool bCheck = false;

    void Start()
    {
        animator = GetComponent<Animator>();
        mgrPitchBall = FindObjectOfType<MgrPitchingBall>();
    }

    void Update()
    {
        offset = lhandSocket.position - ball.position;

        if (lhandWeight <= 0)
        {
            ikPoint.position = ball.position;
        }
    }

    public void ResetStage()
    {
        bCheck = false;
        lookObj = null;
        lhandWeight = 0;
        lookWeight = 0;
        // ResetStage zeroes the weights at once instead of tweening them as Reset does.
        TweenTransform.Begin(ikPoint.gameObject, -1, ikPoint, initIKPoint);
    }

    public void Reset()
    {
        bCheck = false;
        lookObj = null;
        StartCoroutine(TweenHandWeight(lhandWeight, 0f, 0.5f));
        StartCoroutine(TweenLookWeight(lookWeight, 0f, 1f));
        TweenTransform.Begin(ikPoint.gameObject, 0.5f, ikPoint, initIKPoint);
    }

    public void SetTarget()
    {
        bCheck = true;

        Vector3 catchPoint = mgrPitchBall.CatchPosition;
        // The catch position keeps its x and y, but its z is fixed at 1.4.
        catchPoint.z = 1.4f;

        catchPointObj.position = catchPoint;
        TweenTransform.Begin(ikPoint.gameObject, 0.8f, ikPoint, catchPointObj);
        StartCoroutine(TweenHandWeight(lhandWeight, 1f, 0.8f));
        ikActive = true;
    }

    IEnumerator TweenLookWeight(float from, float to, float checkTime)
    {
        float t = 0;
        while (true)
        {
            // Mathf.Lerp clamps t to 0..1, so the weight lands exactly on to and the loop ends;
            // with checkTime 0.5 at 60 frames a second, t grows about 0.033 a frame and takes 30
            // frames. If from equals to, the else branch breaks at once.
            t += (Time.deltaTime / (checkTime));
            lookWeight = Mathf.Lerp(from, to, t);
            if (from < to)
            {
                if(lookWeight >= to)
                    break;
                yield return null;
            }
            else
            {
                if (lookWeight <= to)
                    break;
                yield return null;
            }
        }
    }

    IEnumerator TweenHandWeight(float from, float to, float checkTime)
    {
        float t = 0;
        while (true)
        {
            t += (Time.deltaTime / (checkTime));
            lhandWeight = Mathf.Lerp(from, to, t);
            if (from < to)
            {
                if (lhandWeight >= to)
                    break;
                yield return null;
            }
            else
            {
                if (lhandWeight <= to)
                    break;
                yield return null;
            }
        }
    }

    void OnAnimatorIK()
    {
        if (animator)
        {
            if (ikActive)
            {
                // Setting lookObj makes this fire once per catch, so the look tween is not
                // restarted on every IK pass.
                if (bCheck && mgrPitchBall != null && mgrPitchBall.DecisionTimeRemain <= 0.2f && lookObj == null)
                {
                    StartCoroutine(TweenLookWeight(lookWeight, 0.5f, 0.5f));
                    lookObj = mgrPitchBall.CurBall.transform;
                }
                
                animator.SetLookAtWeight(lookWeight);

                if (lookObj != null)
                {
                    animator.SetLookAtPosition(ikPoint.position + new Vector3(0, 0, 3));
                }

                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, lhandWeight);
                // offset is lhandSocket minus ball, so with socket (0,1,0) and ball (0,1,0.2) the
                // goal sits at ikPoint plus (0,0,-0.2).
                animator.SetIKPosition(AvatarIKGoal.LeftHand, ikPoint.position + offset);
            }
            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
            }
        }
    }
}
