/*
 * Dresses a low-poly field character and attaches the behaviour that animates it. The defender and
 * runner setups each get or add their Defender or BaseRunner component first, pick the white face,
 * run AllHideGameobject, enable their role's parts with null checks so unassigned parts are
 * skipped, apply the uniform, and last pass the player settings to that component. Skin material
 * follows the player's skin color, and helmet color is chosen per team.
 */
using UnityEngine;
using HRBall.DataModel;
using Valvador;
using Valvador.Resource;

namespace HRBall.Game
{
    public class Customize_LowPoly : Customize
    {
        protected override void SetDefender()
        {
            Defender defender = GetComponent<Defender>();
            if (defender == null)
            {
                defender = gameObject.AddComponent<Defender>();
            }

            SetSkinFace();

            AllHideGameobject();

            if (cap != null) cap.SetActive(true);
            if (body != null) body.SetActive(true);
            if (arm != null) arm.SetActive(true);
            if (face != null) face.SetActive(true);

            // A LEFT pitch hand shows the left bare hand with the right glove; any other value
            // shows the right hand with the left glove.
            if (origin.pitchHand == PitchHand.LEFT)
            {
                if (lHand != null) lHand.SetActive(true);
                if (rGlove != null) rGlove.SetActive(true);
            }
            else
            {
                if (rHand != null) rHand.SetActive(true);
                if (lGlove != null) lGlove.SetActive(true);
            }

            SetUniform(preferedTeam);
            // The component is configured after the parts are set, with the player's own pitchHand
            // rather than a caller-supplied one.
            defender.SetCustomize(origin, preferedTeam, homeAway, type, origin.pitchHand);
        }

        protected override void SetRunner(PitchHand? pitchHand)
        {
            BaseRunner runner = GetComponent<BaseRunner>();
            if (runner == null)
            {
                runner = gameObject.AddComponent<BaseRunner>();
            }

            SetSkinFace();

            AllHideGameobject();

            if (handGlove != null) handGlove.SetActive(true);
            if (helmet != null) helmet.SetActive(true);
            if (helmetEmblem != null) helmetEmblem.SetActive(true);
            if (body != null) body.SetActive(true);
            if (arm != null) arm.SetActive(true);
            if (face != null) face.SetActive(true);

            SetUniform(preferedTeam);
            SetHelmetEmblem(preferedTeam);
            runner.SetCustomize(origin, preferedTeam, homeAway, type, origin.pitchHand);
        }

        protected override void SetUniform(TeamOrigin team)
        {
            Texture tex = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("uniform", team.GetUniformName(homeAway));
            // Unlike the part toggles, body is not null-checked here and must be assigned.
            body.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
        }

        protected override string FindSkinArm()
        {
            string name = "skin_white_normal_arm";
            this.name = name;
            return name;
        }

        protected override Material GetSkinMaterial()
        {
            // The skin color's enum number indexes matNormalSkins, so that array needs one entry
            // per skin color in enum order; body type is not considered.
            return matNormalSkins[(int)origin.skinColor];
        }

        protected override void SetSkinFace()
        {
            // Inactive children are included; only the white face is activated and kept, and other
            // face objects are left untouched.
            Transform[] bodyParts = GetComponentsInChildren<Transform>(true);
            foreach (Transform part in bodyParts)
            {
                if (part.name == "skin_white_normal_face")
                {
                    part.gameObject.SetActive(true);
                    face = part.gameObject;
                }
            }
        }

        protected override void SetHelmetEmblem(TeamOrigin team)
        {
        }

        protected override void SetHelmetColor(TeamOrigin team)
        {
            if (helmet == null)
                return;

            Color32 color = new Color();

            // Teams not listed fall to opaque black; the color goes to the helmet renderer's own
            // material instance through the _Color property.
            switch (team)
            {
                case TeamOrigin.YOKOHAMA_DENA_BAYSTARS:
                    //F5.DENA BAYSTARS
                    color = new Color32(0, 54, 117, 255);
                    break;
                case TeamOrigin.TOKYO_YAKULT_SWALLOWS:
                    //G1.東京ヤクルトスワローズ
                    color = new Color32(23, 37, 64, 255);
                    break;
                case TeamOrigin.HIROSHIMA_TOYO_CARP:
                    //G3.広島東洋カープ
                    color = new Color32(90, 0, 20, 255);
                    break;
                case TeamOrigin.TOHOKU_RAKUTEN_GOLDEN_EAGLES:
                    //F7.東北楽天ゴールデンイーグルス
                    color = new Color32(100, 2, 24, 255);
                    break;
                default:
                    color = new Color32(0, 0, 0, 255);
                    break;
            }

            helmet.GetComponent<Renderer>().material.SetColor("_Color", color);
        }
    }
}
