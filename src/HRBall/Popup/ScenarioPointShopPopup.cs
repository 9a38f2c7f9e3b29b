/*
 * Lists the scenario point-shop items and buys them through the server. The parameterless Open
 * fetches the list over HTTP and opens the popup managed by UIManager with the result, which
 * stores the data, draws the header and shows. On show the list is bound to the scroll panel,
 * which calls CreateItem and RenderItem for each row. Pressing a row shows an item-detail popup,
 * and its buy button opens ScenarioPointShopBuyPopup. On OK the purchase is posted, the reply
 * updates the cached count and points, and the header and rows are redrawn from marketData.
 */
using Valvador.NGUI;
using System.Collections;
using Valvador.Data;
using Valvador.UI;
using UnityEngine;
using System.Collections.Generic;
using Valvador.Http;
using System;
using Valvador.Resource;
using DataModel = HRBall.DataModel;

namespace HRBall.Popup
{
    public class ScenarioPointShopPopup : NGUIPopup
    {
        private DataModel.ScenarioPointMarketList marketData;
        /// <summary>
        /// True while the detail popup opened by a press is up, so each press opens it once and the
        /// matching release closes it.
        /// </summary>
        private bool popup = false;

        public void Open()
        {
            // Runs on UIManager rather than on this popup, because Unity refuses to start a
            // coroutine on an inactive object and this popup may be hidden at this point.
            UIManager.Instance.StartCoroutine(GetShopList());
        }

        public PopupState Open(DataModel.ScenarioPointMarketList marketData)
        {
            this.marketData = marketData;
            RenderCommon();
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("ShopList/ScrollView/Data").RenderItem = RenderItem;
            Find<DataScrollPanel>("ShopList/ScrollView/Data").OnCreateItem = CreateItem;
            // Child events forwarded from the rows go to OnClickBuyBtn, along with the row's data
            // source.
            Find<DataScrollPanel>("ShopList/ScrollView/Data").AddChildEventListener(new DataEvents
            {
                OnForwardEvent = OnClickBuyBtn
            });
        }

        protected override void OnShow()
        {
            // The purchase coroutine assigns this same list again after updating it, so the rows
            // pick up the new counts.
            Find<DataHolder>("ShopList/ScrollView/Data").Data = marketData.scenarioPointMarkets;
        }

        private void CreateItem(GameObject go)
        {
            UIUtils.Find<DataHolder>(go, "ItemBg").OnEvent.Add(new DataEvents
            {
                OnPress = OnPressItem
            });
        }

        private void OnPressItem(DataEventSource source, bool pressed)
        {
            GameObject data = source.transform.parent.gameObject;
            // Copies the row's data onto the pressed background's holder, so the cast below reads
            // that row's market item.
            source.GetComponent<DataHolder>().Data = data.GetComponentInParent<DataHolder>().Data;

            if (pressed && !popup)
            {
                DataModel.ScenarioPointMarket item = (source as DataHolder).Data as DataModel.ScenarioPointMarket;
                if (item != null)
                {
                    // The detail popup is placed at the row's texture position.
                    UIManager.Instance.Popup<EventItemDetailPopup>().Open(item.resourceInfo, UIUtils.Find<Transform>(data, "Texture").position);
                    popup = true;
                }
            }
            else if (!pressed && popup)
            {
                UIManager.Instance.Popup<EventItemDetailPopup>().Close();
                popup = false;
            }
        }

        private void OnClickBuyBtn(DataEventSource source, GameObject sender)
        {
           var item = (source as DataHolder).Data as DataModel.ScenarioPointMarket;
           // Passes the current points so the buy popup can show the balance left after paying.
           var popupState = UIManager.Instance.Popup<ScenarioPointShopBuyPopup>().Open(item, marketData.scenarioShopPoint);

           popupState.OnOK = (p) => {
               // The purchase starts only after OK, using the id of the row whose button was
               // clicked.
               StartCoroutine(PostScenarioMarketPurchase(item.id));
           };
        }

        private void RenderCommon()
        {
            // Adds thousands separators, so for example 12345 shows as 12,345.
            Find<UILabel>("Frame/Coin").text = string.Format("{0:#,##0}", marketData.scenarioShopPoint);
            // A default DateTime has zero ticks, so the expiry line is set only when a close time
            // was received. Each part is padded to at least two digits, so month 3 shows as 03.
            if (marketData.eventMarketCloseDtm.Ticks > 0)
            {
                Find<UILabel>("Frame/Time").text = string.Format(Localization.Get("common_expirationDate"),
                    marketData.eventMarketCloseDtm.Year.ToString("D2"),
                    marketData.eventMarketCloseDtm.Month.ToString("D2"),
                    marketData.eventMarketCloseDtm.Day.ToString("D2"),
                    marketData.eventMarketCloseDtm.Hour.ToString("D2"),
                    marketData.eventMarketCloseDtm.Minute.ToString("D2"));
            }
        }

        private void RenderItem(GameObject go, object value)
        {
            var item = value as DataModel.ScenarioPointMarket;

            UIUtils.Find<UITexture>(go, "Texture").mainTexture = ResourceLoader.Instance.LoadFrom<UnityEngine.Texture>("item", item.resourceInfo.imageSmallFileName);
            UIUtils.Find<UILabel>(go, "Name").text = item.resourceInfo.itemNameJp;
            UIUtils.Find<UILabel>(go, "Price").text = "" + item.price;

            CheckPurchasableItem(go, item);
            // Lets a drag that starts on the buy button still scroll the list.
            UIUtils.Find<UIDragScrollView>(go, "BuyBtn").scrollView = Find<UIScrollView>("ShopList/ScrollView");
        }

        private void CheckPurchasableItem(GameObject go, DataModel.ScenarioPointMarket item) {

            // Remaining stock decides the style. For example, a limit of 3 with 1 bought leaves 2
            // and shows 2/3; with 3 bought it leaves 0 and takes the sold-out branch, with faded
            // art and a disabled button.
            if ((item.limitCount - item.purchaseCount) > 0)
            {
                UIUtils.Find<UITexture>(go, "Texture").alpha = 1.0f;
                UIUtils.Find<UILabel>(go, "Name").color = new Color32(0, 255, 255, 255);
                NGUIUtils.Text(UIUtils.Find<UILabel>(go, "Amount"), "{0}[00D2FF]/{1}", item.limitCount - item.purchaseCount, item.limitCount);
                UIUtils.Find<UILabel>(go, "BuyBtn/Text").text = Localization.Get("rankMatch_RstorePopup_text03");

                // An item in stock but too expensive gets a disabled button, yet its row keeps the
                // in-stock look.
                if (marketData.scenarioShopPoint < item.price){
                    UIUtils.Find<UIButton>(go, "BuyBtn").isEnabled = false;
                    LableStyles.ButtonGrayed4(UIUtils.Find<UILabel>(go, "BuyBtn/Text"), false);
                }else{
                    UIUtils.Find<UIButton>(go, "BuyBtn").isEnabled = true;
                    LableStyles.ButtonGrayed4(UIUtils.Find<UILabel>(go, "BuyBtn/Text"), true);
                }

                // The empty path is used for the row's frame sprite.
                UIUtils.Find<UISprite>(go, string.Empty).spriteName = "shop_frame_on";
                UIUtils.Find<UISprite>(go, "AmountBg").spriteName = "shop_number_frame";
                UIUtils.Find<UISprite>(go, "ItemBg").spriteName = "com_item_bg_01";
            }
            else
            {
                UIUtils.Find<UITexture>(go, "Texture").alpha = 0.3f;
                UIUtils.Find<UILabel>(go, "Name").color = new Color32(0, 128, 186, 255);
                NGUIUtils.Text(UIUtils.Find<UILabel>(go, "Amount"), "[FF0000]{0}/{1}", item.limitCount - item.purchaseCount, item.limitCount);
                UIUtils.Find<UILabel>(go, "BuyBtn/Text").text = Localization.Get("rankMatch_RstorePopup_text04");
                LableStyles.ButtonGrayed4(UIUtils.Find<UILabel>(go, "BuyBtn/Text"), false);
                UIUtils.Find<UIButton>(go, "BuyBtn").isEnabled = false;

                UIUtils.Find<UISprite>(go, string.Empty).spriteName = "shop_frame_off";
                UIUtils.Find<UISprite>(go, "AmountBg").spriteName = "shop_number_frame_off";
                UIUtils.Find<UISprite>(go, "ItemBg").spriteName = "com_item_bg_02";
            }
        }

        private IEnumerator GetShopList()
        {
            try
            {
                using (var request = HttpApi.Request("GET", "/shop/scenario"))
                {
                    yield return request.Send();

                    // On error the coroutine stops without opening the popup, and the finally
                    // block still clears Loading.
                    if (request.IsError)
                    {
                        yield break;
                    }

                    var marketData = request.ResponseJson<DataModel.ScenarioPointMarketList>();
                    // Opens through UIManager so the managed instance is the one shown, whichever
                    // instance ran this coroutine.
                    UIManager.Instance.Popup<ScenarioPointShopPopup>().Open(marketData);
                }
            }
            finally
            {
                // Runs on every exit, including an error and yield break.
                Loading = false;
            }
        }

        private IEnumerator PostScenarioMarketPurchase(int itemId) {
            try
            {
                using (var request = HttpApi.Request("POST", "/shop/scenario?itemId=" + itemId))
                {
                    yield return request.Send();
                    // On error nothing is updated, and the rows keep their old counts.
                    if (request.IsError) { yield break; }
                    var responseData = request.ResponseJson<ScenarioPointShopBuyResult>();


                    // The cached entry is found by id, so the server's count replaces the local
                    // one rather than being added to it.
                    var pointMarket = this.marketData.scenarioPointMarkets.Find(p => p.id == itemId);

                    pointMarket.purchaseCount = responseData.purchaseCount;
                    marketData.scenarioShopPoint = responseData.scenarioShopPoint;
                    RenderCommon();

                    Find<DataHolder>("ShopList/ScrollView/Data").Data = this.marketData.scenarioPointMarkets;
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }

    /// <summary>
    /// Holds the purchase reply: the user's new point balance and the item's new purchase count.
    /// </summary>
    public class ScenarioPointShopBuyResult
    {
        public int scenarioShopPoint;
        public int purchaseCount;
    }
}
