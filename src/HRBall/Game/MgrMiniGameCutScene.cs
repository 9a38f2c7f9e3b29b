/*
 * Specializes the in-game cut-scene base for the mini-game. Init caches the camera Animator and
 * the scene's MgrMiniInGame, creates the ball and one character per CutSceneCharacterType, then
 * positions them. ShowCutScene stores the teams, sides and player origins in inherited fields and
 * plays the first entry of the list. SetCharacter then takes each character's PlayerOrigin from
 * GetIngamePlayerOrigin, dresses it for its role, and applies the transform and animation from the
 * cut-scene data. Camera and post-effect calls are forwarded to MgrMiniInGame, which is searched
 * for again whenever the cached reference is null.
 */
using HRBall.DataModel;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Game
{
    public class MgrMiniGameCutScene : MgrIngGameCutScene
    {
        /// <summary>
        /// Found in Init, but each override below repeats the scene search when this is null, so a
        /// call made before Init can still reach the manager.
        /// </summary>
        MgrMiniInGame mgrMiniGame;

        protected override void Init()
        {
            cameraAnimator = GetComponent<Animator>();
            mgrMiniGame = FindObjectOfType<MgrMiniInGame>();
            CreateBall();

            // Enum.GetValues yields every declared value, so Catcher and Judgment are created here
            // too, not only the roles that SetCharacter builds through GetCharacter.
            foreach (CutSceneCharacterType item in System.Enum.GetValues(typeof(CutSceneCharacterType)))
            {
                CreateCharacter(item);
            }

            // Runs only after the loop, once every character object exists.
            InitCharacterPosition();
        }

        public void ShowCutScene(List<IngameCutSceneWithText> cutSceneWithTexts, PlayerOrigin batterOrigin, PlayerOrigin pitcherOrigin
            ,HomeAway offense, TeamOrigin offenseTeam, TeamOrigin defenseTeam)
        {
            bShow = true;
            this.offenseTeam = offenseTeam;
            this.defenseTeam = defenseTeam;
            this.cutSceneWithTexts = cutSceneWithTexts;
            this.offense = offense;
            this.batterOrigin = batterOrigin;
            this.pitcherOrigin = pitcherOrigin;
            // Resets playback to the start of the new list; the stored fields are what
            // SetCharacter reads while each entry is shown.
            curIndex = 0;
            // With an empty list the state is still stored and bShow is true, but no entry is
            // shown.
            if (cutSceneWithTexts.Count > 0)
            {
                ShowCutScene(cutSceneWithTexts[curIndex]);
            }
        }

        protected override void SetInGameCameraOnOff(bool bOn)
        {
            if (mgrMiniGame == null)
            {
                mgrMiniGame = FindObjectOfType<MgrMiniInGame>();
            }
            // When no MgrMiniInGame is in the scene, the camera toggle is skipped.
            if (mgrMiniGame != null)
            {
                mgrMiniGame.mainCam.gameObject.SetActive(bOn);
            }
        }

        protected override void ShowFostEffect(AnimationEvent param)
        {
            if (mgrMiniGame == null)
            {
                mgrMiniGame = FindObjectOfType<MgrMiniInGame>();
            }
            mgrMiniGame.ShowCutSceneFostEffect(param);
        }

        protected override void HideFostEffect()
        {
            if (mgrMiniGame == null)
            {
                mgrMiniGame = FindObjectOfType<MgrMiniInGame>();
            }
            mgrMiniGame.HideCutSceneFostEffect();
        }

        #region Character
        protected GameObject SetCharacter_Batter(PlayerOrigin origin)
        {
            // A non-empty alias forces the STRANGE body type whatever origin.bodyType says, and
            // the same flag is passed on to SetCustomize.
            bool isAlias = !string.IsNullOrEmpty(origin.alias);
            BodyType bodyType = isAlias ? BodyType.STRANGE : origin.bodyType;
            GameObject c = GetCharacter(CutSceneCharacterType.Batter, bodyType);
            if (c != null)
            {
                Customize cush = c.GetComponent<Customize>();

                // The batter also gets the pitcher's pitchHand and, when ingameState is set, the
                // current batter's BattingOrder; without ingameState the order is 0.
                cush.SetCustomize(origin, offenseTeam, offense, CustomizeCharacterType.BATTER, isAlias, pitcherOrigin.pitchHand, ingameState == null ? 0 : ingameState.Batter.BattingOrder);
            }

            return c;
        }

        protected GameObject SetCharacter_Runner(PlayerOrigin origin)
        {
            bool isAlias = !string.IsNullOrEmpty(origin.alias);
            BodyType bodyType = isAlias ? BodyType.STRANGE : origin.bodyType;
            GameObject c = GetCharacter(CutSceneCharacterType.Runner, bodyType);
            if (c != null)
            {
                Customize cush = c.GetComponent<Customize>();

                // Dressed with the offense team and side, like the batter.
                cush.SetCustomize(origin, offenseTeam, offense, CustomizeCharacterType.RUNNER, isAlias);
            }

            return c;
        }

        protected GameObject SetCharacter_Defender(PlayerOrigin origin)
        {
            bool isAlias = !string.IsNullOrEmpty(origin.alias);
            BodyType bodyType = isAlias ? BodyType.STRANGE : origin.bodyType;
            GameObject c = GetCharacter(CutSceneCharacterType.Defender, bodyType);
            if (c != null)
            {
                // The defender is dressed with the HomeAway value opposite to the offense side's.
                HomeAway defenseHomeAway = offense == HomeAway.HOME ? HomeAway.AWAY : HomeAway.HOME;
                Customize cush = c.GetComponent<Customize>();
                cush.SetCustomize(origin, defenseTeam, defenseHomeAway, CustomizeCharacterType.DEFENDER, isAlias);
            }

            return c;
        }

        protected override void SetCharacter(CutSceneCharacterData chData, IngameCutSceneWithText cutScene)
        {
            GameObject c = null;

            PlayerOrigin ingameOrigin = GetIngamePlayerOrigin(chData.type, cutScene);
            switch (chData.type)
            {
                case CutSceneCharacterType.Runner:
                    c = SetCharacter_Runner(ingameOrigin);
                    break;
                case CutSceneCharacterType.Defender:
                    c = SetCharacter_Defender(ingameOrigin);
                    break;
                case CutSceneCharacterType.Batter:
                    c = SetCharacter_Batter(ingameOrigin);
                    break;
                case CutSceneCharacterType.Catcher:
                    // Catcher and Judgment reuse the single instances made in Init instead of
                    // GetCharacter, and ingameOrigin is not used for them.
                    c = catcher;
                    if (ingameState != null)
                    {
                        // This yields the HomeAway opposite to offense, matching the defender setup
                        // above.
                        HomeAway defenseHomeAway = offense == HomeAway.HOME ? HomeAway.AWAY : HomeAway.HOME;
                        // The catcher is dressed from pitcherOrigin with the PITCHER type, and
                        // only when ingameState is non-null; otherwise it keeps its earlier look.
                        c.GetComponent<Customize>().SetCustomize(pitcherOrigin, defenseTeam, defenseHomeAway
                            , CustomizeCharacterType.PITCHER);
                    }
                    break;
                case CutSceneCharacterType.Judgment:
                    c = judgment;
                    // The umpire's look comes from the cut-scene data's judgmentType alone.
                    c.GetComponent<Customize_Judgment>().SetCustomize(chData.judgmentType);
                    break;
            }
            // c stays null when GetCharacter finds no object or the type matches no case, and then
            // no transform is applied.
            if(c != null)
            {
                c.SetActive(true);
                c.transform.localPosition = chData.tranformData.pos.ConverVector3();
                c.transform.localEulerAngles = chData.tranformData.rot.ConverVector3();
                c.transform.localScale = chData.tranformData.scale.ConverVector3();

                // An empty aniParam keeps the current animation; otherwise Play on layer 0 at
                // normalized time 0 restarts the state from its first frame.
                if(chData.aniParam != string.Empty)
                {
                    c.GetComponent<Animator>().Play(chData.aniParam, 0, 0.0f);
                }
            }
        }
        #endregion

        /// <summary>
        /// Runner shares the batter's origin, Defender uses the pitcher's, and every other type
        /// returns null.
        /// </summary>
        protected virtual PlayerOrigin GetIngamePlayerOrigin(CutSceneCharacterType type, IngameCutSceneWithText cutScene)
        {
            PlayerOrigin ingameOrigin = null;
            switch (type)
            {
                case CutSceneCharacterType.Batter:
                    ingameOrigin = batterOrigin;
                    break;
                case CutSceneCharacterType.Runner:
                    ingameOrigin = batterOrigin;
                    break;
                case CutSceneCharacterType.Defender:
                    ingameOrigin = pitcherOrigin;
                    break;
            }
            return ingameOrigin;
        }
    }

    /// <summary>
    /// Orders PitchingAbility by velocity alone, ascending: velocities 140 and 150 give -1, so a
    /// sort puts the slower one first, and equal velocities give 0.
    /// </summary>
    public class ComparePitchingAbility : System.Collections.Generic.IComparer<PitchingAbility>
    {

        public int Compare(PitchingAbility a, PitchingAbility b)
        {
            if (a.velocity < b.velocity) return -1;
            if (a.velocity > b.velocity) return 1;
            return 0;
        }
    }
}
