/*
 * Either confirms a point-shop purchase or shows a message. The first Open shows the remaining
 * stock and the point balance before and after buying one, with OK and Cancel buttons. The other
 * Open swaps the top text and leaves only a Close button.
 */
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Resource;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class ScenarioPointShopBuyPopup : NGUIPopup
    {
        public PopupState Open(ScenarioPointMarket item, int scenarioShopPoint)
        {
            Find<UITexture>("Item").mainTexture = ResourceLoader.Instance.LoadFrom<UnityEngine.Texture>("item", item.resourceInfo.imageSmallFileName);
            Find<UILabel>("Frame/TopLabel").text = Localization.Get("rankMatch_RstorePopup_text07");
            // Example: a limit of 5 with 2 bought shows 3 before and 2 after; 1000 points at a
            // price of 300 shows 700 after.
            Find<UILabel>("Frame/BeforeCount").text = (item.limitCount - item.purchaseCount).ToString();
            Find<UILabel>("Frame/AfterCount").text = (item.limitCount - item.purchaseCount - 1).ToString();
            Find<UILabel>("Frame/BeforeRCoin").text = scenarioShopPoint.ToString();
            Find<UILabel>("Frame/AfterRCoin").text = (scenarioShopPoint - item.price).ToString();
            Find<UILabel>("Frame/ItemName").text = item.resourceInfo.itemNameJp;
            Find("OK").SetActive(true);
            Find("Cancel").SetActive(true);
            Find("Close").SetActive(false);
            return ShowPopup();
        }

        public void Open()
        {
            Find<UILabel>("Frame/TopLabel").text = Localization.Get("rankMatch_RstorePopup_text11");
            Find("OK").SetActive(false);
            Find("Cancel").SetActive(false);
            Find("Close").SetActive(true);
            ShowPopup();
        }
    }
}
