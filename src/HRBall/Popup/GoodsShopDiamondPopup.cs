/*
 * Runs the diamond shop: it gates entry on the user's purchase rating, shows the product list and
 * balances, and starts purchases. Open sends users not rated R20 through the age-limit popup and
 * then the agreement popup. Any OK leads to CheckReceipt, any cancel closes this popup, and R20
 * users go straight to CheckReceipt. CheckReceipt waits for the store manager's incomplete-receipt
 * check, then shows the popup and loads the product list. A buy click prepares the payment with
 * the server, then stops, shows an error popup or hands the product to the store manager, and
 * registers purchase callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;
using Valvador.LitJson;
using Valvador.Resource;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Popup
{
	/// <summary>
	/// 다이아 구입
	/// </summary>
	public class GoodsShopDiamondPopup : NGUIPopup
	{
        /// <summary>
        /// Products bound to the list. Each successful load replaces it, and it is read on close to
        /// set the header badge.
        /// </summary>
        private List<Product> diamondList;

        public void Open()
        {
            PurchaseRated? userPruchaseRated = CommonData.user.purchaseRated;
            if (userPruchaseRated != PurchaseRated.R20)
            {
                this.PurchaseRate();
            }
            else
            {
                this.CheckReceipt();
            }
        }

        /// <summary>
        /// Opens directly with a given product list, skipping the rating gate and the receipt
        /// check.
        /// </summary>
        public PopupState Open(List<Product> diamondList)
        {
            this.diamondList = diamondList;
            return ShowPopup();
        }

        /// <summary>
        /// OnFirstShow UI를 맵핑
        /// </summary>
        protected override void OnFirstShow()
        {
            EventDelegate.Add(this.Find<UIButton>("Frame/History").onClick, this.OnClickHistoryBtn);
            EventDelegate.Add(this.Find<UIButton>("Frame/Rule").onClick, this.OnClickRuleBtn);
            EventDelegate.Add(this.Find<UIButton>("Frame/Warning").onClick, this.OnClickWarningBtn);

            // Rows draw through DrawDiamond. Events forwarded from a row reach OnClickBuyBtn with
            // that row's data holder.
            this.Find<DataScrollPanel>("List/Scroll/Data").RenderItem = this.DrawDiamond;
            this.Find<DataScrollPanel>("List/Scroll/Data").AddChildEventListener(new DataEvents()
            {
                OnForwardEvent = this.OnClickBuyBtn
            });
        }

        /// <summary>
        /// OnShow UI를 업데이트
        /// </summary>
        protected override void OnShow()
        {
            // Runs on each show, so the balances come from the current user data.
            Find<DataHolder>("List/Scroll/Data").Data = this.diamondList;
            Find<UILabel>("Pay/Value").text = string.Format("{0:#,##0}", CommonData.user.paidDiamond);
            Find<UILabel>("Free/Value").text = string.Format("{0:#,##0}", CommonData.user.freeDiamond);
        }

        protected override void OnResult(PopupResults result)
        {
            if (this.diamondList != null)
            {
                // The header's event badge stays on only while some product still has an event
                // applied.
                UIManager.Instance.Header<Layer.CommonHeader>().EventDiamondBadge(this.diamondList.FindAll(item => item.eventApplied).Count > 0);
            }

            base.OnResult(result);
        }

        private void OnSyncUser()
        {
            // Repeats the balance refresh that OnShow does, for use outside a show.
            Find<UILabel>("Pay/Value").text = string.Format("{0:#,##0}", CommonData.user.paidDiamond);
            Find<UILabel>("Free/Value").text = string.Format("{0:#,##0}", CommonData.user.freeDiamond);
        }

        private void CheckReceipt()
        {
            // The popup is shown only after the receipt check calls back; the product fetch then
            // runs on the UI manager.
            SingletonMonoBehaviour<StoreManager>.Instance.CheckIncompletedReceipt(() => {
                ShowPopup();
                UIManager.Instance.StartCoroutine(GetDiamond());
            });
        }

        private void Refresh()
        {
            // Re-checks receipts, then reloads the DIAMOND product group and rebinds the list.
            SingletonMonoBehaviour<StoreManager>.Instance.CheckIncompletedReceipt(() => {
                UIManager.Instance.WaitForResponse(HttpApi.GetProductGroup(ShopType.DIAMOND), (List<Product> res) => {
                    this.diamondList = res;
                    Find<DataHolder>("List/Scroll/Data").Data = this.diamondList;

                    // AOS - Store 접속 성공시. 재시도 재화 가급 체크
                    AOSStoreBinding.CheckRetryItem();
                });
            });
        }

        private void PurchaseRate()
        {
            // 사용자의 연령에 해당하는 결제 가능 금액 리스트
            if (CommonData.user.purchaseRated != PurchaseRated.R20)
            {
                // OK moves on to the parental agreement step; cancel closes this popup.
                PopupState ageState = UIManager.Instance.Popup<GoodsShopAgeLimitPopup>().Open();
                ageState.OnOK = (p) => {
                    this.ParentAgree();
                };

                ageState.OnCancel = (p) => {
                    this.Close();
                };
            }
        }

        private void ParentAgree()
        {
            if (CommonData.user.purchaseRated != PurchaseRated.R20)
            {
                // The flag passed is true only when the rating is G.
                PopupState agreeState = UIManager.Instance.Popup<GoodsShopAgreePopup>().Open(CommonData.user.purchaseRated == PurchaseRated.G && CommonData.user.purchaseRated != null);
                agreeState.OnOK = (p) => {
                    this.CheckReceipt();
                };

                agreeState.OnCancel = (p) => {
                    this.Close();
                };
            }
            else
            {
                this.CheckReceipt();
            }
        }

        // 재화 정보 그리기
        private void DrawDiamond(GameObject go, object value)
        {
            Product diamond = value as Product;

            // A texture loaded from item is used first; if none is found, the small image is
            // loaded from its URL.
            Texture t = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", diamond.imageSmallFileName);

            if (t != null)
            {
                UIUtils.Find<UITexture>(go, "Icon/Texture").mainTexture = t;
            }
            else
            {
                NGUIUtils.Load(UIUtils.Find<UITexture>(go, "Icon/Texture"), diamond.item.resourceInfo.imageSmallUrl, false);
            }

            // The title shows the total received. With originalAmount 100 and an applied bonus of
            // 20 it shows 120; without the bonus it shows 100.
            UIUtils.Find<UILabel>(go, "Title/Label").text = string.Format(Localization.Get("currencyShop_diamond_text04"), diamond.originalAmount + (diamond.bonusApplied ? diamond.bonusExtraItemAmount : 0));

            // 프리미엄이벤트 경우
            if (diamond.eventApplied)
            {
                UIUtils.Find<UILabel>(go, "Event/Label").text = string.Format("{0}\n{1}", Localization.Get("currencyShop_diamond_text11"), string.Format(Localization.Get("currencyShop_diamond_text07"), diamond.eventExtraItemAmount));
            }
            UIUtils.Find(go, "Event").SetActive(diamond.eventApplied);

            UIUtils.Find<UILabel>(go, "BuyBtn/Price").text = string.Format(Localization.Get("currencyShop_diamond_text08"), diamond.originalPrice);
            // Amount shows the base and the bonus separately when a bonus applies, otherwise the
            // base alone.
            UIUtils.Find<UILabel>(go, "Amount").text = diamond.bonusApplied ?
                                        string.Format(Localization.Get("currencyShop_diamond_text06"), diamond.originalAmount, diamond.bonusExtraItemAmount) :
                                        string.Format(Localization.Get("currencyShop_diamond_text04"), diamond.originalAmount);
        }

        private void OnClickHistoryBtn()
        {
            UIManager.Instance.Popup<GoodsShopDiamondHistoryPopup>().Open();
        }

        private void OnClickRuleBtn()
        {
            UIManager.Instance.Popup<TermsPopup>().Open();
        }

        private void OnClickWarningBtn()
        {
            UIManager.Instance.Popup<GoodsWarningPopup>().Open();
        }

        private void OnClickBuyBtn(DataEventSource source, GameObject obj)
        {
            // The clicked row's data holder carries its Product; a row with a null or empty store
            // product id starts nothing.
            Product product = (Product)(source as DataHolder).Data;

            if(product.iapProductId != null && product.iapProductId != string.Empty)
            {
                StartCoroutine(BuyProcessing(product));
            }
        }

        private IEnumerator GetDiamond()
        {
            using (HttpRequest request = HttpApi.GetDiamond())
            {
                yield return request.Send();

                List<Product> productGroup = null;

                try
                {
                    var jr = request.ResponseText;
                    productGroup = JsonMapper.ToObject<List<Product>>(jr);
                }
                finally
                {
                    // Clears Loading even if parsing throws. The list is replaced only while the
                    // popup is active and the parse produced a list, so a failed load keeps the
                    // old list.
                    this.Loading = false;

                    if (this.IsActive)
                    {
                        if (productGroup != null)
                        {
                            this.diamondList = productGroup;
                            Find<DataHolder>("List/Scroll/Data").Data = this.diamondList;

                            // AOS - Store 접속 성공시. 재시도 재화 가급 체크
                            AOSStoreBinding.CheckRetryItem();

                        }
                    }
                }
            }
        }

        private IEnumerator BuyProcessing(Product product)
        {
            // The finally block clears Loading on every exit, including the early stop after a
            // prepare error.
            try
            {
                using (HttpRequest request = HttpApi.GetPreparePayment(product))
                {
                    yield return request.Send();

                    // 준비에 실패한 경우
                    if (request.IsError)
                    {
                        yield break;
                    }

                    if (this.IsActive)
                    {
                        // 결제 준비가 완료된 후 결제 진행
                        yield return request.Send();

                        // The status comes from the response to the second send. The first listed
                        // code ends with no action, the second shows a localized error popup, and
                        // any other code hands the product to the store manager for payment.
                        switch (request.ResponseJson<PurchasableStatus>().purchasableStatus)
                        {
                            case "CMN0033":         // 결제 불가
                                break;

                            case "CMN0036":         // 신규 계정 생성 결제 차단
                                // 현재는 무기명 결제가 불가능 합니다.
                                UIManager.Instance.Popup<GoodsMessagePopup>().Open(Localization.Get("payment_error_text03"), Localization.Get("payment_error_text02"), GoodsMessagePopup.MessagePopupSoundType.NEGATIVE, true);
                                break;
                            default:
                                SingletonMonoBehaviour<StoreManager>.Instance.OnPayment(product);
                                break;
                        }
                    }

                    // 구매 딜리게이트 설정.
                    this.InitDelegate();
                }
            }
            finally
            {
                this.Loading = false;
            }
        }

        /// <summary>
        /// Registers success and failure handlers with the store manager. BuyProcessing does this
        /// after the status check, whether or not the popup was still active.
        /// </summary>
        private void InitDelegate()
        {
            SingletonMonoBehaviour<StoreManager>.Instance.InitDelegate(this.OnPurchaseSuccess, this.OnPurchaseFail);
        }

        /// <summary>
        /// Both outcomes only unregister the handlers, so each registration serves a single
        /// purchase result.
        /// </summary>
        private void OnPurchaseSuccess(string arg1, string arg2, string arg3)
        {
            SingletonMonoBehaviour<StoreManager>.Instance.RemoveDelegate();
        }

        private void OnPurchaseFail(string message)
        {
            SingletonMonoBehaviour<StoreManager>.Instance.RemoveDelegate();
        }

        public void OnClickRetry()
        {
            
        }
    }
}
