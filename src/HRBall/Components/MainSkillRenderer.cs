/*
 * Shows a main skill icon and keeps a skill popup open, anchored to the widget, only while the
 * icon is held down. The popup flag pairs each press that opened a popup with exactly one close on
 * release.
 */
using UnityEngine;

using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Popup;

namespace HRBall.Components {
    public class MainSkillRenderer : DataRenderer {
#pragma warning disable 649
        [SerializeField]
        UISprite icon;
#pragma warning restore 649

        bool popup;

        internal override void OnDataChange(object value) {
            SpriteStyles.MainSkill(icon, (MainSkill) value);
        }

        void OnPress(bool pressed) {
            // Opens only on the first press while nothing is open; with null data no popup opens
            // and the release then closes nothing.
            if (pressed && !popup) {
				var skill = (MainSkill) GetComponent<DataHolder>().Data;
				if (skill != null) {
                    UIManager.Instance.Popup<PlayerMainSkillPopup>().Open(skill, GetComponent<UIWidget>());
                    popup = true;
				}
            } else if (!pressed & popup) {
                UIManager.Instance.Popup<PlayerMainSkillPopup>().Close();
                popup = false;
            }
        }

        /// <summary>
        /// For size 40, the icon becomes 40x40 and the background and the flat collider become
        /// 54x54, 14 pixels larger in each direction.
        /// </summary>
        public void SetIconSize(int size) {
            icon.Size(size, size);
            GetComponent<UISprite>().Size(size + 14, size + 14);
            GetComponent<BoxCollider>().size = new Vector3(size + 14, size + 14, 0);
        }
    }
}
