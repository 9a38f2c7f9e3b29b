/*
 * Runs the ranking coin shop. The static Open fetches the listings and opens the popup with them;
 * the instance Open keeps them in shopData, which OnShow hands to the scroll list and RenderItem
 * reads for each row's coin check. A row's buy button asks for confirmation, and on OK a coroutine
 * posts the purchase. On success it writes the returned purchase count and coin total back into
 * shopData and redraws the coin label and the list. shopData has to be set before the popup shows,
 * because OnShow reads it.
 */
using System.Collections;
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    /// <summary>
    /// Ranking coin shop: the listings come from the server, and each purchase is posted after a
    /// confirmation and its counts are applied from the reply.
    /// </summary>
    public class RankingCoinShopPopup : NGUIPopup
    {
        private RankingCoinShopData shopData;

        /// <summary>
        /// Fetches the shop and opens the popup with it once the reply arrives.
        /// </summary>
        public static void Open()
        {
            // The popup opens only from the reply's callback, so it never shows without shop data.
            UIManager.Instance.WaitForResponse(HttpApi.Request("GET", "/shop/ranking"), (RankingCoinShopData data) =>
            {
                UIManager.Instance.Popup<RankingCoinShopPopup>().Open(data);
            });
        }

        public PopupState Open(RankingCoinShopData shopData)
        {
            // Stored before ShowPopup, because OnShow reads shopData.rankingCoinMarket.
            this.shopData = shopData;
            Find<UILabel>("Frame/Coin").text = string.Format("{0:#,##0}", shopData.rankingCoin);
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            Find<DataScrollPanel>("ShopList/ScrollView/Data").RenderItem = RenderItem;
            Find<DataScrollPanel>("ShopList/ScrollView/Data").AddChildEventListener(new DataEvents
            {
                OnForwardEvent = OnClickBuyBtn
            });
        }

        protected override void OnShow()
        {
            Find<DataHolder>("ShopList/ScrollView/Data").Data = shopData.rankingCoinMarket;
        }

        private void RenderItem(GameObject go, object value)
        {
            var item = value as RankingCoinMarket;
            // Example: limitCount 5 with purchaseCount 3 gives remain 2, shown as "2/5"; at
            // purchaseCount 5, remain is 0.
            int remain = item.limitCount - item.purchaseCount;

            UIUtils.Find<UITexture>(go, "Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
            UIUtils.Find<UILabel>(go, "Name").text = item.resourceInfo.itemNameJp;
            UIUtils.Find<UILabel>(go, "Price").text = "" + item.price;
            NGUIUtils.Text(UIUtils.Find<UILabel>(go, "Amount"), "{0}/{1}", remain, item.limitCount);
            // An unlimited offer is never sold out; a buy needs the coins for its price.
            bool stocked = !item.limitYn || remain > 0;
            // With limitYn false, the button keeps the buyable text even when remain is 0 or
            // negative.
            UIUtils.Find<UILabel>(go, "BuyBtn/Text").text = Localization.Get(stocked ? "rankMatch_RstorePopup_text03" : "rankMatch_RstorePopup_text04");
            UIUtils.Find<UIButton>(go, "BuyBtn").isEnabled = stocked && shopData.rankingCoin >= item.price;
        }

        private void OnClickBuyBtn(DataEventSource source, GameObject sender)
        {
            var item = (source as DataHolder).Data as RankingCoinMarket;
            // Only OK starts the purchase; Cancel just closes the confirmation with nothing sent.
            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("rankMatch_RstorePopup_text07"), PopupResults.OK | PopupResults.Cancel).OnOK = p =>
            {
                StartCoroutine(PostRankingMarketPurchase(item));
            };
        }

        private IEnumerator PostRankingMarketPurchase(RankingCoinMarket item)
        {
            using (var request = HttpApi.Request("POST", "/shop/ranking?itemId=" + item.id))
            {
                yield return request.Send();
                // On an error the coroutine stops, and the local counts and coin label stay as
                // they were.
                if (request.IsError) { yield break; }
                var result = request.ResponseJson<RankingCoinBuyResult>();

                // The server's counts replace the local ones.
                item.purchaseCount = result.purchaseCount;
                shopData.rankingCoin = result.rankingCoin;
                Find<UILabel>("Frame/Coin").text = string.Format("{0:#,##0}", shopData.rankingCoin);
                // The list is assigned again so its rows are drawn with the new purchase count and
                // the new coin total for the price check.
                Find<DataHolder>("ShopList/ScrollView/Data").Data = shopData.rankingCoinMarket;
            }
        }
    }
}
