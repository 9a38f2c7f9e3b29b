/*
 * Shows a popup whose picture switches between two character images once a second for as long as
 * the coroutine runs. Open shows the popup and starts StartAni by its name as a string, so that
 * string must stay in step with the method name.
 */
using HRBall.Common;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using UnityEngine;

namespace HRBall.Popup
{
    public class UpdatePopup : NGUIPopup
    {
        public PopupState Open()
        {
            ShowPopup();

            StartCoroutine("StartAni");

            return state;
        }

        protected override void OnFirstShow(){}

        protected override void OnShow(){}

        IEnumerator StartAni()
        {
            // index toggles 1→2→1 and so on, so the first image loaded is charac_S_02, then
            // charac_S_01.
            int index = 1;
            // The loop has no exit; it ends only when the coroutine is stopped or its GameObject
            // is deactivated or destroyed.
            while (true)
            {
                if (index == 2)
                {
                    index--;
                }
                else
                {
                    index++;
                }
                this.Find<UITexture>("Frame/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("2dmodel", string.Format("charac_S_0{0}", index));
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
