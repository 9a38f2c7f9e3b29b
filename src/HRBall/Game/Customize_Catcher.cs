/*
 * Dresses a catcher model: SetCustomize stores the player, team and home/away choice in inherited
 * fields, prepares common parts and, when a player is given, runs SetCatcher. SetCatcher picks the
 * white face, shows only the right bare hand, body and arm, hides cap, helmet, emblem, gloves and
 * wristlet, then applies the team uniform texture. GetSkinMaterial picks only by body type and
 * FindSkinArm returns one fixed name.
 */
using UnityEngine;
using Valvador;
using Valvador.Resource;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Customize_Catcher : Customize
    {
        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, bool isAlias = false, PitchHand? pitchHand = null, int? battingOrder = null)
        {
            this.origin = origin;
            this.preferedTeam = preferedTeam;
            this.homeAway = homeAway;
            this.type = type;

            SetCommonPartsObject();

            // With a null origin only the stored fields and common parts are set; no catcher parts
            // are toggled or textured.
            if (origin != null)
            {
                SetCatcher();
            }
        }

        void SetCatcher()
        {
            SetSkinFace();

            this.cap.SetActive(false);
            this.lGlove.SetActive(false);
            this.rGlove.SetActive(false);
            this.lHand.SetActive(false);
            this.rHand.SetActive(true);
            this.handGlove.SetActive(false);
            this.helmet.SetActive(false);
            this.helmetEmblem.SetActive(false);
            this.wristlet.SetActive(false);

            this.body.SetActive(true);
            this.arm.SetActive(true);

            SetUniform(preferedTeam);
        }

        protected override void SetUniform(TeamOrigin team)
        {
            // The texture comes from the "uniform" resource group under the name the team gives
            // for home or away; Renderer.material gives this renderer its own material instance,
            // so other bodies sharing that material keep their texture.
            Texture tex = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("uniform", team.GetUniformName(homeAway));
            body.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
        }

        protected override Material GetSkinMaterial()
        {
            Material mat = null;

            // Slim and fat body types both take element 1 of their array; any other body type
            // leaves mat null.
            switch (origin.bodyType)
            {
                case BodyType.SMALL:
                case BodyType.NORMAL:
                case BodyType.TALL:
                    mat = this.matNormalSkins[1];
                    break;
                case BodyType.SMALLFAT:
                case BodyType.NORMALFAT:
                case BodyType.TALLFAT:
                    mat = this.matFatSkins[1];
                    break;
            }

            return mat;
        }

        protected override string FindSkinArm()
        {
            return "skin_white_normal_arm";
        }

        protected override void SetSkinFace()
        {
            // Inactive children are searched too, so an inactive face object is found and
            // assigned.
            Transform[] bodyParts = GetComponentsInChildren<Transform>(true);
            foreach (Transform part in bodyParts)
            {
                switch (part.name)
                {
                    case "skin_white_normal_face":
                        part.gameObject.SetActive(true);
                        face = part.gameObject;
                        break;
                    case "skin_yellow_normal_face":
                    case "skin_black_normal_face":
                        part.gameObject.SetActive(false);
                        break;
                }
            }
        }
    }
}
