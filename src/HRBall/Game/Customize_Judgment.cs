/*
 * Shows the mask object only for the Main judgment type.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Customize_Judgment : MonoBehaviour
    {

        [SerializeField]
        private GameObject mask;

        public void SetCustomize(JudgmentType type)
        {
            // Max leaves the mask as it is.
            if (type == JudgmentType.Max)
                return;

            mask.SetActive(type == JudgmentType.Main ? true : false);
        }
    }
}
