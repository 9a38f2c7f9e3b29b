/*
 * Item shop that lists common-item products and buys them with diamonds. The static Open fetches
 * the product group from the server and passes it to the instance Open. That method sorts the
 * products by id, binds them to the scroll list and shows the diamond balance. Each row's buy
 * button confirms the purchase against the balance, and the follow-up depends on the item type.
 */
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;
using UnityEngine;
using Valvador.Resource;
using HRBall.DataModel;
using System.Collections;
using System.Collections.Generic;

namespace HRBall.Popup
{
    public class ItemShopPopup : NGUIPopup
    {        
        public static void Open ()
        {
			UIManager.Instance.WaitForResponse(HttpApi.GetProductGroup (ShopType.COMMON_ITEM),
				(List<Product> res) => {
					UIManager.Instance.Popup<ItemShopPopup>().Open (res);
				}
			);
        }

        public void Open (List<Product> productList)
        {
            ShowPopup();

			// Sorts the caller's list in place, ascending by id, so rows keep a stable order.
			productList.Sort((x, y) => x.id.CompareTo(y.id));
            Find<DataHolder>("List/Scroll/Data").Data = productList;
			// Thousands-separated balance, e.g. 12345 diamonds shows as "12,345".
			Find<UILabel>("Pay/Value").Text("{0:#,##0}",CommonData.user.diamond);
        }

        protected override void OnFirstShow ()
        {
            Find<DataScrollPanel> ("List/Scroll/Data").OnCreateItem = OnCreateItemList;
            Find<DataScrollPanel> ("List/Scroll/Data").RenderItem = DrawItemList;
        }

        /// <summary>
        /// Redraws the balance label with the same format as Open.
        /// </summary>
        private void OnSyncUser()
        {
			Find<UILabel>("Pay/Value").Text("{0:#,##0}",CommonData.user.diamond);
        }

        void OnCreateItemList (GameObject go)
        {
            // Passes the row object, not the data, so the click reads whichever product is bound
            // to the row at that moment.
            EventDelegate.Add(go.Find<UIButton>("BuyBtn").onClick, () => OnClickBuyBtn(go));
        }
        
		void DrawItemList (GameObject go, object value)
        {
			var product = value as Product;

			// Prefers a bundled texture from the "item" resources by file name and falls back to
			// loading the small image URL.
			var localized = ResourceLoader.Instance.LoadFrom<Texture>("item", product.imageSmallFileName);
			if(localized != null)
			{
				go.Find<UITexture>("Icon/Texture").mainTexture = localized;
			}
			else
			{
				go.Find<UITexture>("Icon/Texture").Load(product.item.resourceInfo.imageSmallUrl,false);
			}

			go.Find<UILabel>("Title/Label").text = product.item.resourceInfo.itemNameJp;
			go.Find<UILabel>("Des").text = product.item.resourceInfo.description;
			go.Find<UILabel>("BuyBtn/Price").text = product.originalPrice.ToString();
        }

        private void OnClickBuyBtn (GameObject go)
		{
			// Reads the Product from the row's DataHolder, which the scroll list fills with the
			// item being rendered.
			var product = go.GetComponent<DataHolder>().Data as Product;

			if(CommonData.user.diamond >= product.originalPrice)
			{
				string title =  string.Format(Localization.Get("itemshop_purchase_title01"));
				// The NGUI color tags colour the price with currency and, after the "[-]" reset,
				// the item name inside the localized template.
				string message = string.Format(Localization.Get("itemshop_purchase_popup01"),product.originalPrice.ToString()+ CurrencyUtils.CurrencyToString(product.paymentType) + "[00AEFFFF]",
																						 "[-]" + product.item.resourceInfo.itemNameJp + "[00AEFFFF]");

				switch(product.commonItemType)
				{
				case CommonItem.PLAYER_LOCKER_EXTEND_ITEM:
					{
						// Locker extension is refused before any confirmation once the locker has
						// reached its limit. The notice is negative, and the handler returns
						// without a follow-up.
						if(CommonData.user.maxPlayerLocker >= CommonData.user.maxLimitPlayerLocker)
						{
							title = string.Format(Localization.Get("itemshop_purchase_title02"));
							message = string.Format(Localization.Get("itemshop_purchase_popup03"));

							UIManager.Instance.Popup<GoodsMessagePopup>().Open(title,message,GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,true);
							return;
						}

						var popupState = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title,message,GoodsMessagePopup.MessagePopupSoundType.DEFAULT,false);
						// Only this item type is bought directly, through PostProductPurchase
						// after the player confirms.
						popupState.OnOK = p => StartCoroutine(PostProductPurchase(product));
					}
					break;
				case CommonItem.PREFERED_TEAM_CHANGE_ITEM:
					{
						var popupState = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title,message,GoodsMessagePopup.MessagePopupSoundType.DEFAULT,false);
						// For name and team-change items, confirming opens the matching change
						// popup with the product id rather than buying here.
						popupState.OnOK = p => UIManager.Instance.Popup<PreferedTeamChangePopup>().Open(product.id,false);
					}
					break;
				case CommonItem.TEAM_NAME_CHANGE_ITEM:
					{
						var popupState = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title,message,GoodsMessagePopup.MessagePopupSoundType.DEFAULT,false);
						popupState.OnOK = p => UIManager.Instance.Popup<TeamNameChangePopup>().Open(product.id,false);
					}
					break;
				}
			}
			else
			{
				// Not enough diamonds: the negative notice offers the diamond shop on OK. Item
				// types outside the three cases get no popup at all.
				string title =  string.Format(Localization.Get("itemshop_purchase_title02"));
				string message = string.Format(Localization.Get("itemshop_purchase_popup02"));

				var popupState = UIManager.Instance.Popup<GoodsMessagePopup>().Open(title,message,GoodsMessagePopup.MessagePopupSoundType.NEGATIVE,false);
				popupState.OnOK = p => UIManager.Instance.Popup<GoodsShopDiamondPopup>().Open();
			}
        }

		/// <summary>
		/// Sends the purchase and clears the loading flag whether or not the request succeeded. The
		/// response is not read here.
		/// </summary>
		IEnumerator PostProductPurchase(Product product)
		{
			using(var req = HttpApi.PostProducts(product.id))
			{

				yield return req.Send();

				if (!req.IsSuccess)
				{
					Loading = false;
					yield break;
				}
				Loading = false;
			}
		}
    }
}
