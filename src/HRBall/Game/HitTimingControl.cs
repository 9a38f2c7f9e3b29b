/*
 * Fills a timing bar as the pitched ball closes in and grades the bar value when asked. Start
 * finds the pitching manager and turns each decision's distance into a bar threshold, also drawn
 * as zone fills; Play starts tracking, Update moves the bar from the ball's z distance and stops
 * it when the bar is full or the ball no longer approaches, and CheckResult stops tracking and
 * maps the bar to a HitDecision.
 */
using UnityEngine;
using HRBall.DataModel;
using System;

namespace HRBall.Game
{
    public class HitTimingControl : MonoBehaviour
    {

        [SerializeField]
        private UISlider controlBar;
        [SerializeField]
        private float[] distances;
        [SerializeField]
        private UISprite[] zones;

        private bool bPlay = false;

        // Use this for initialization
        void Start()
        {
            mgrPitchingBall = FindObjectOfType<MgrPitchingBall>();
            InitZoneRange();
        }

        [SerializeField]
        private float totalDistance = 19.0f;

        /// <summary>
        /// Sized to MAX and indexed by HitDecision number, so index MAX is out of range, one reason
        /// InitZoneRange skips it.
        /// </summary>
        float[] ranges = new float[(int)HitDecision.MAX];
        void InitZoneRange()
        {
            foreach (HitDecision decision in Enum.GetValues(typeof(HitDecision)))
            {
                if ((decision == HitDecision.NONE) || (decision == HitDecision.MAX))
                    continue;

                // With totalDistance 19, a distance of 9.5 gives threshold 1 - 9.5/19 = 0.5, the
                // bar value when the ball is 9.5 away.
                ranges[(int)decision] = 1f - (distances[(int)decision] / totalDistance);
                zones[(int)decision].fillAmount = ranges[(int)decision];
            }
        } 

		// Update is called once per frame
		void Update () {
            if (bPlay)
            {
                float prevDistance = curDistance;
                curDistance = Mathf.Abs(mgrPitchingBall.CurBall.transform.position.z);
                controlBar.value = 1f - (curDistance / totalDistance);
                // Ball reached or passed the plate without a swing, so the bar stops and empties.
                if (controlBar.value >= 1.0f || curDistance > prevDistance)
                {
                    Reset();
                }
            }
		}
        MgrPitchingBall mgrPitchingBall;
        float curDistance;

        public HitDecision CheckResult()
        {
            HitDecision decision = HitDecision.MAX;

            float curValue = controlBar.value;
            bPlay = false;

            // Thresholds must rise from MISS to SLOWGOOD; with MISS 0.3, FASTNORMAL 0.5 and
            // FASTGOOD 0.7, a value of 0.6 is FASTGOOD. A value matching no branch returns MAX.
            if (curValue <= ranges[(int)HitDecision.MISS])
            {
                decision = HitDecision.MISS;
            }
            else if(curValue > ranges[(int)HitDecision.MISS] && curValue <= ranges[(int)HitDecision.FASTNORMAL])
            {
                decision = HitDecision.FASTNORMAL;
            }
            else if (curValue > ranges[(int)HitDecision.FASTNORMAL] && curValue <= ranges[(int)HitDecision.FASTGOOD])
            {
                decision = HitDecision.FASTGOOD;
            }
            else if (curValue > ranges[(int)HitDecision.FASTGOOD] && curValue <= ranges[(int)HitDecision.PERFECT])
            {
                decision = HitDecision.PERFECT;
            }
            else if (curValue > ranges[(int)HitDecision.PERFECT] && curValue <= ranges[(int)HitDecision.SLOWGOOD])
            {
                decision = HitDecision.SLOWGOOD;
            }
            else if (curValue > ranges[(int)HitDecision.SLOWGOOD])
            {
                decision = HitDecision.SLOWNORMAL;
            }
            
            return decision;
        }

        public void Play()
        {
            // MaxValue makes the first Update see a decrease, so tracking is not stopped on its
            // first frame.
            curDistance = float.MaxValue;
            bPlay = true;
        }

        public void Reset()
        {
            bPlay = false;
            controlBar.value = 0;
        }
    }
}
