/*
 * Shows an exchange of material tickets for a result ticket and plays its effects. Open stores the
 * finish callback and renders the popup in its starting state. OnClickExchange switches to the
 * closing buttons, fires the bomb effect and, after a delay, the aura and result text.
 * OnClickCloseBtn stops any pending delay, runs the callback and closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    
    public class TicketGachaExchangePopup : NGUIPopup {

        /// <summary>
        /// Invoked only from OnClickCloseBtn, the button shown after the exchange click.
        /// </summary>
        Action onFinishExchange;

        public PopupState Open(ExchangeablePlayerTicket materialInfo, Action onFinish) {

            onFinishExchange = onFinish;

            RenderPopup(materialInfo);

            ShowPopup();

            return state;
        }

        void RenderPopup(ExchangeablePlayerTicket materialInfo) {
            
            // Resets the effects and buttons so a reopened popup starts with the exchange button
            // and no effects.
            Find<EffectManager>("Info/Aura").Set(false);
            Find<EffectManager>("Info/Bomb").Set(false);
            Find("Close").SetActive(true);
            Find("ExchangeBtn").SetActive(true);
            Find("CloseBtn").SetActive(false);

            Find<UITexture>("Info/Before").mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", materialInfo.materialItemResourceInfo.imageSmallFileName);
            Find<UITexture>("Info/After").mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", materialInfo.resultItemResourceInfo.imageSmallFileName);

            Find<UILabel>("Info/Before/Label").text = materialInfo.materialItemResourceInfo.itemNameJp;
            Find<UILabel>("Info/After/Label").text = materialInfo.resultItemResourceInfo.itemNameJp;

            // Fills the arrow label with the material ticket count.
            NGUIUtils.Text(Find<UILabel>("Info/ArrowLabel"), Localization.Get("chipTrade_main_text03"), materialInfo.materialTicketCount);

            NGUIUtils.Text(Find<UILabel>("Info/Label"), Localization.Get("chipTrade_popup_text01"), 
                materialInfo.materialItemResourceInfo.itemNameJp, materialInfo.materialTicketCount
			, materialInfo.resultItemResourceInfo.itemNameJp, materialInfo.resultTicketCount);
        }

        public void OnClickExchange() {

            Find("Close").SetActive(false);
            Find("ExchangeBtn").SetActive(false);
            Find("CloseBtn").SetActive(true);

            Find<EffectManager>("Info/Bomb").Set(true);

            // Started by name so OnClickCloseBtn can stop it by the same name.
            StartCoroutine("DelayAuraEffect");
        }

        IEnumerator DelayAuraEffect() {

            // The aura and result text appear 2.2 seconds after the exchange click.
            yield return new WaitForSeconds(2.2f);

            Find<EffectManager>("Info/Aura").Set(true);
            NGUIUtils.Text(Find<UILabel>("Info/Label"), Localization.Get("chipTrade_result_text02"));
        }

        public void OnClickCloseBtn() {
            // Stops a pending delay so the aura and text do not change after closing.
            StopCoroutine("DelayAuraEffect");

			if(onFinishExchange != null)
				onFinishExchange();

            Close();
        }
    }
}
