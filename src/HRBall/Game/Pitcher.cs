/*
 * Animates the pitcher and reports when a throw is released. SetCustomize switches to the pitcher
 * controller, records handedness in the LHand animator flag, picks the animation time for the
 * player's pitch form and enters Ready. SetPitching stores the pitch type and fires the form's
 * trigger; PitchingStart, when run, hides the held ball and passes that stored type to
 * onStartPitching. SetLookHitBall fires a look animation chosen from the fielder and result, and
 * IsReadyState lets callers check for the Ready state.
 */
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;

namespace HRBall.Game
{
    public class Pitcher : Character
    {
        public delegate void OnPitching(PitchType type);
        /// <summary>
        /// Invoked from PitchingStart with the pitch type stored by SetPitching; left null, nothing
        /// is notified.
        /// </summary>
        public OnPitching onStartPitching;

        //다음 케릭터 setting을 요구함
        public delegate void OnNextPitching();
        public OnNextPitching onNextPitching;

        PitchType pitchType;

        float pitchFormAniTime;
        public float PitchFormAnitime
        {
            get
            {
                return pitchFormAniTime;
            }
        }

        /// <summary>
        /// Side and under forms share one time; PitchFormAnitime returns whichever SetCustomize
        /// picked.
        /// </summary>
        public readonly float overPitchFormAniTime = 0.8f;
        public readonly float sidePitchFormAniTime = 1.53f;
        public readonly float underPitchFormAniTime = 1.53f;

        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
        {
            base.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);
            animator.runtimeAnimatorController = customize.pitcher;
            animator.SetBool("LHand", origin.pitchHand == PitchHand.LEFT);
            // A null pitchForm leaves pitchFormAniTime as it was, which is 0 until some form has
            // been set.
            if (origin.pitchForm != null)
            {
                switch (origin.pitchForm.Value)
                {
                    case PitchForm.OVER:
                        pitchFormAniTime = overPitchFormAniTime;
                        break;
                    case PitchForm.SIDE:
                        pitchFormAniTime = sidePitchFormAniTime;
                        break;
                    case PitchForm.UNDER:
                        pitchFormAniTime = underPitchFormAniTime;
                        break;
                }
            }
            // SetReady runs last so the Ready trigger fires with the new controller and LHand flag
            // already in place.
            SetReady();
        }

        public override void SetReady()
        {
            base.SetReady();
            animator.SetTrigger("Ready");
        }

        public void SetPitching(PitchType type)
        {
            this.pitchType = type;

            // The type is stored even when pitchForm is null, in which case no form trigger fires.
            if(this.origin.pitchForm != null)
            {
                switch(this.origin.pitchForm.Value)
                {
                    case PitchForm.OVER:
                        animator.SetTrigger("Over");
                        break;
                    case PitchForm.SIDE:
                        animator.SetTrigger("Side");
                        break;
                    case PitchForm.UNDER:
                        animator.SetTrigger("Under");
                        break;
                }
            }
        }

        public void SetLookHitBall(TacticResult tacticResult)
        {
            string aniName = string.Empty;
            // With no fielder nothing is logged or triggered. Fly-type results (IsHR, IsFly,
            // IsPopFly) pick a level look and all others a down look; the LHand flag mirrors the
            // side.
            if(tacticResult.fielder != null)
            {
                switch(tacticResult.fielder.Value)
                {
                    case IngamePosition.P:
                    case IngamePosition.C:
                    case IngamePosition.CF:
                        aniName = "Lookfront";
                        break;
                     // A fly result to SS from a pitcher whose LHand flag is false gives Lookleft,
                     // and with LHand true gives Lookright; the B1, B2 and RF group swaps the two
                     // sides.
                     case IngamePosition.B3:
                     case IngamePosition.SS:
                     case IngamePosition.LF:
                            if (tacticResult.resultCode.IsHR() || tacticResult.resultCode.IsFly() || tacticResult.resultCode.IsPopFly())
                            {
                                // LHand is read back from the animator, so it reflects the value
                                // SetCustomize wrote.
                                if(!(animator.GetBool("LHand")))
                                {
                                    aniName = "Lookleft";
                                }
                                else
                                {
                                    aniName = "Lookright";
                                }
                            }
                            else
                            {
                                if (!(animator.GetBool("LHand")))
                                {
                                    aniName = "Lookleftdown";
                                }
                                else
                                {
                                    aniName = "Lookrightdown";
                                }
                            }
                        break;
                    case IngamePosition.B1:
                    case IngamePosition.B2:
                    case IngamePosition.RF:
                            if (tacticResult.resultCode.IsHR() || tacticResult.resultCode.IsFly() || tacticResult.resultCode.IsPopFly())
                            {
                                if (!(animator.GetBool("LHand")))
                                {
                                    aniName = "Lookright";
                                }
                                else
                                {
                                    aniName = "Lookleft";
                                }
                            }
                            else
                            {
                                if (!(animator.GetBool("LHand")))
                                {
                                    aniName = "Lookrightdown";
                                }
                                else
                                {
                                    aniName = "Lookleftdown";
                                }
                            }
                        break;
                }

                Debug.LogFormat("[SetLookHitBall] :: pitchResult : {0}, resultCode : {1}, fielder : {2}, ani : {3}",
                    tacticResult.pitchResult,
                    tacticResult.resultCode,
                    tacticResult.fielder.Value,
                    aniName);

                animator.SetTrigger(aniName);
            }
        }

        public void SetHR()
        {
            animator.SetTrigger("Hr");
        }

        public void SetSO()
        {
            animator.SetTrigger("So");
        }

        public void SetReturn()
        {
            animator.SetTrigger("Return");
        }

        public void SetActiveDefaultBall(bool bActive)
        {
            customize.CurBall.SetActive(bActive);
        }

        /// <summary>
        /// Hashed once for all instances; IsReadyState compares it with layer 0's current full path
        /// hash, which during a transition is still the source state.
        /// </summary>
        protected static int readyState = Animator.StringToHash("Base Layer.Ready");
        public override bool IsReadyState()
        {
            currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
            return currentBaseState.fullPathHash == readyState;
        }

        #region Command
        void CatchBall()
        {
            SetActiveDefaultBall(true);
        }

        /// <summary>
        /// Hides the held ball, then reports pitchType from the last SetPitching, or its default if
        /// SetPitching never ran.
        /// </summary>
        void PitchingStart()
        {
            SetActiveDefaultBall(false);

            if (onStartPitching != null)
            {
                onStartPitching(pitchType);
            }
        }
        #endregion
    }
}
