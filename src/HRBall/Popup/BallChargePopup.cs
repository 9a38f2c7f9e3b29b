/*
 * Handles the confirmation popup for ball charging. Open shows the popup and picks the description
 * and button text according to whether a ball charge ticket will be used. On confirm, the ticket
 * path fetches the BALLCHARGE products and purchases the first one, and the other path opens the
 * ball shop. The popup closes after either path.
 */
namespace HRBall.Popup
{
    using System.Collections;
    using System.Collections.Generic;
    using Valvador.Http;
    using Valvador.NGUI;
    using Valvador.UI;
    using DataModel;

    public class BallChargePopup : NGUIPopup
    {
        private List<Product> BallChargeTicketList;
        private bool isBallCharge;

        public BallChargePopup() : base()
        {
        }

        public PopupState Open(bool isBallCharge)
        {
            // The popup is shown before its labels are filled in, and the flag is stored for use
            // when the confirm button is pressed.
            this.ShowPopup();
            this.isBallCharge = isBallCharge;
            // Wraps the localized ticket count in parentheses.
            this.Find<UILabel>("Count").text = string.Format("({0})", string.Format(Localization.Get("currencyShop_ball_text10"), CommonData.user.ballChargeTicket));
            this.Find<UILabel>("Des").text = !isBallCharge ? Localization.Get("ballCharge_popup_text03") : Localization.Get("ballCharge_popup_text02");
            this.Find<UILabel>("ConfirmBtn/Label").text = !isBallCharge ? Localization.Get("ballCharge_popup_button02") : Localization.Get("ballCharge_popup_button01");
            return this.state;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(this.Find<UIButton>("ConfirmBtn").onClick, new EventDelegate.Callback(this.OnClickConfirmBtn));
        }

        private void OnClickConfirmBtn()
        {
            StartCoroutine(BallCharge());
        }

        private IEnumerator BallCharge()
        {
            if (isBallCharge)
            {
                // Runs on UIManager's coroutine host and waits for it, so the product list is set
                // before its first entry's id is purchased.
                yield return UIManager.Instance.StartCoroutine(GetProductBall());
                yield return StartCoroutine(Purchase(BallChargeTicketList[0].id));
            }
            else
            {
                // Opens the ball shop and closes this popup one frame later.
                GoodsShopBallPopup.Open();
                yield return null;
            }
            Close();
        }

        IEnumerator Purchase(long id)
        {
            this.Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Request("POST", "/purchase/product/id/" + id))
                {
                    // The purchase result is not read here; the coroutine only waits for the
                    // request and clears Loading.
                    yield return request.Send();
                }
            }
            finally
            {
                Loading = false;
            }
        }

        private IEnumerator GetProductBall()
        {
            this.Loading = true;
            try
            {
                using (HttpRequest request = HttpApi.Request("GET", "/product/filterType/BALLCHARGE"))
                {
                    yield return request.Send();
                    if (request.IsSuccess == true)
                    {
                        // The list is assigned only when the request succeeds; otherwise it keeps
                        // its previous value.
                        this.BallChargeTicketList = request.Deserialize<List<Product>>();
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
