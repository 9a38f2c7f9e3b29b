/*
 * Shows a popup whose texture switches between two character images once per second for as long as
 * the animation coroutine runs.
 */
using System.Collections;
using UnityEngine;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class TradeOpenPopup : NGUIPopup
    {
        public TradeOpenPopup()
		{
			
		}

        /// <summary>
        /// Open the TradeOpenPopup.
        /// </summary>
        public PopupState Open()
        {
            ShowPopup();
            StartCoroutine("StartAni");
            return this.state;
        }
        /// <summary>
        /// index alternates 1, 2, 1, 2, loading charac_S_01 and then charac_S_02 from the 2dmodel
        /// group. The loop has no exit, so it ends only when the coroutine is stopped.
        /// </summary>
        private IEnumerator StartAni()
        {
            int index = 1;
            while(true)
            {
                Find<UITexture>("Texture").mainTexture =  SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("2dmodel", string.Format("charac_S_0{0}", index));
                yield return new WaitForSeconds(1f);
                if(index == 2)
                {
                    index--;
                }
                else
                {
                    index++;
                }
            }
        }
    }
}
