/*
 * Shows a static view of a ticket exchange: material and result icons, names, the material count
 * and a localized summary. It has no buttons or effects of its own. Open renders the data and then
 * shows the popup, so the labels are filled before it becomes visible.
 */
using UnityEngine;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class TicketGachaExchangeSimplePopup : NGUIPopup {

        public PopupState Open(ExchangeablePlayerTicket materialInfo) {

            RenderPopup(materialInfo);

            ShowPopup();

            return state;
        }

        void RenderPopup(ExchangeablePlayerTicket materialInfo) {

            Find<UITexture>("Info/Before").mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", materialInfo.materialItemResourceInfo.imageSmallFileName);
            Find<UITexture>("Info/After").mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", materialInfo.resultItemResourceInfo.imageSmallFileName);

            Find<UILabel>("Info/Before/Label").text = materialInfo.materialItemResourceInfo.itemNameJp;
            Find<UILabel>("Info/After/Label").text = materialInfo.resultItemResourceInfo.itemNameJp;

            // The count label sits under Info/Arrow here; the exchange popup uses Info/ArrowLabel.
            NGUIUtils.Text(Find<UILabel>("Info/Arrow/Label"), Localization.Get("chipTrade_main_text03"), materialInfo.materialTicketCount);

            // The summary uses the chipTrade_popup_text03 text with the material name and count
            // first, then the result name and count.
            NGUIUtils.Text(Find<UILabel>("Info/Label"), Localization.Get("chipTrade_popup_text03"),
                materialInfo.materialItemResourceInfo.itemNameJp, materialInfo.materialTicketCount
            , materialInfo.resultItemResourceInfo.itemNameJp, materialInfo.resultTicketCount);
        }

    }
}
