/*
 * Dresses a cut-scene character for one of four roles. SetCustomize stores the player settings,
 * makes sure a Character_CutScene component exists and hands it the same settings, prepares common
 * parts and then, only when a player is given, dispatches on the role type to the batter, pitcher,
 * runner or defender setup. Each setup shown here calls SetSkinFace, then AllHideGameobject, then
 * re-enables the parts its role shows and applies uniform and number textures for the stored team.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Customize_CutScene : Customize
    {
        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, bool isAlias = false, PitchHand? pitchHand = null, int? battingOrder = null)
        {
            this.origin = origin;
            this.preferedTeam = preferedTeam;
            this.homeAway = homeAway;
            this.type = type;
            this.isAlias = isAlias;

            Character_CutScene character = gameObject.GetComponent<Character_CutScene>();
            if (character == null)
            {
                character = gameObject.AddComponent<Character_CutScene>();
            }
            if (character != null)
            {
                character.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);
            }

            SetCommonPartsObject();

            if (origin != null)
            {
                switch (type)
                {
                    case CustomizeCharacterType.BATTER:
                        // A BATTER needs pitchHand set, because .Value throws
                        // InvalidOperationException when it is null.
                        SetBatter(pitchHand.Value, GetBatPrefabIndex(battingOrder));
                        break;
                    case CustomizeCharacterType.PITCHER:
                        SetPitcher();
                        break;
                    case CustomizeCharacterType.RUNNER:
                        SetRunner(pitchHand);
                        break;
                    case CustomizeCharacterType.DEFENDER:
                        SetDefender();
                        break;
                }
            }
        }

        protected override void SetRunner(PitchHand? pitchHand)
        {
            SetSkinFace();

            AllHideGameobject();

            handGlove.SetActive(true);
            helmetEmblem.SetActive(true);
            body.SetActive(true);
            arm.SetActive(true);
            // face is enabled after AllHideGameobject, so SetSkinFace must have assigned it or
            // this line throws.
            face.SetActive(true);

            SetUniform(preferedTeam);
            SetHelmet(preferedTeam, homeAway, pitchHand);
            SetHelmetEmblem(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);
        }

        protected override void SetBatter(PitchHand pitchHand, int batIndex)
        {
            SetSkinFace();

            AllHideGameobject();

            handGlove.SetActive(true);
            helmetEmblem.SetActive(true);
            body.SetActive(true);
            arm.SetActive(true);
            face.SetActive(true);

            // A LEFT hitter takes from rhandBats and a RIGHT hitter from lhandBats; a SWITCH
            // hitter takes lhandBats against a LEFT pitchHand and rhandBats otherwise. batIndex
            // must be in range of the chosen array.
            switch (origin.hitHand)
            {
                case HitHand.LEFT:
                    curBat = rhandBats[batIndex];
                    break;
                case HitHand.RIGHT:
                    curBat = lhandBats[batIndex];
                    break;
                case HitHand.SWITCH:
                    if (pitchHand == PitchHand.LEFT)
                    {
                        curBat = lhandBats[batIndex];
                    }
                    else
                    {
                        curBat = rhandBats[batIndex];
                    }
                    break;
            }

            // The null check covers an unset curBat or an empty array slot.
            if (curBat != null)
            {
                curBat.SetActive(true);
            }

            SetUniform(preferedTeam);
            SetHelmet(preferedTeam, homeAway, pitchHand);
            SetHelmetEmblem(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);
        }

        protected override void SetDefender()
        {
            SetSkinFace();

            AllHideGameobject();

            cap.SetActive(true);
            body.SetActive(true);
            arm.SetActive(true);
            face.SetActive(true);
            // Defenders here always get the right bare hand and the left glove, whatever the
            // player's pitch hand.
            rHand.SetActive(true);
            lGlove.SetActive(true);

            SetUniform(preferedTeam);
            SetNumber(preferedTeam, homeAway, origin.backNumber);
        }
    }
}
