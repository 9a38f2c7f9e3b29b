/*
 * Draws one sub skill slot. A filled slot shows its icon and enables the collider, while an empty
 * (null) slot shows the "off" object with the collider disabled so it cannot be pressed. Pressing
 * a filled slot opens PlayerSubSkillPopup anchored to this widget and releasing closes it; the
 * popup flag pairs each open with exactly one close.
 */
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Components
{
    using UnityEngine;

    public class SubSkillRenerer : DataRenderer
    {
        [SerializeField]
        private UISprite icon;
        [SerializeField]
        private GameObject on;
        [SerializeField]
        private GameObject off;

        private bool popup;

        internal override void OnDataChange(object value)
        {
            // Null is allowed and means an empty slot; any other type fails the cast.
            var subSkill = (SubSkill)value;
            bool hasData = subSkill != null;

            SpriteStyles.SkillFrame(GetComponent<UISprite>(), hasData);
            on.SetActive(hasData);
            off.SetActive(!hasData);
            GetComponent<Collider>().enabled = hasData;

            if (hasData)
            {
                SpriteStyles.SubSkill(icon, subSkill);
            }
        }

        /// <summary>
        /// NGUI sends OnPress to the object whose collider was pressed and again on release.
        /// </summary>
        private void OnPress(bool pressed)
        {
            if (pressed && !popup)
            {
                SubSkill skill = (SubSkill)GetComponent<DataHolder>().Data;
                if (skill != null)
                {
                    UIManager.Instance.Popup<PlayerSubSkillPopup>().Open(skill, GetComponent<UIWidget>());
                    popup = true;
                }
            }
            else if (!pressed && popup)
            {
                UIManager.Instance.Popup<PlayerSubSkillPopup>().Close();
                popup = false;
            }
        }

        /// <summary>
        /// The frame and collider are 14 units larger than the icon, so a size of 80 gives a 94x94
        /// frame and box. The box's depth is 0.
        /// </summary>
        public void SetIconSize(int size)
        {
            NGUIUtils.Size(icon, size, size);
            NGUIUtils.Size(GetComponent<UISprite>(), size + 14, size + 14);
            var box = GetComponent<BoxCollider>();
            box.size = new Vector3(size + 14, size + 14);

        }
    }
}
