/*
 * Lets the user type a new team name and spends the item that pays for the change. OnShow clears
 * the input and reruns OnChangeInput, which enables Confirm only for names of 2 to 8 characters
 * that differ from the current team name. Confirm spends the item directly when the popup was
 * opened as a present, or otherwise first buys productId and then spends it. A successful spend
 * updates the user data and opens TeamNameChangeCompletePopup, whose cancel closes this popup.
 */
using System.Collections;
using System.Collections.Generic;
using Valvador.NGUI;
using Valvador.UI;
using Valvador.Http;
using Valvador.Data;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Popup
{
    public class TeamNameChangePopup : NGUIPopup
    {
        private long productId = 0;
        /// <summary>
        /// Chooses the path on Confirm: true skips the product purchase.
        /// </summary>
        private bool isPresent = false;

        public TeamNameChangePopup()
        {
        }

        public PopupState Open(long productId, bool isPresent = false)
        {
            this.productId = productId;
            this.isPresent = isPresent;
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("ConfirmBtn").onClick, OnClickConfirmBtn);

            // Each typed character passes through UnicodeUtils.ValidateInput.
            Find<UIInput> ("Name").onValidate = UnicodeUtils.ValidateInput;
        }

        protected override void OnShow()
        {
            Find<UIInput>("Name").value = string.Empty;

            // Run after clearing so Confirm starts disabled, since the empty name has length 0.
            OnChangeInput();
        }

        private void OnClickConfirmBtn()
        {
            string name = Find<UIInput>("Name").value;

            if (isPresent)
            {
                StartCoroutine(PostReceiveCommonItem(name));
            }
            else
            {
                StartCoroutine(PostProductPurchase(name));
            }
        }

        /// <summary>
        /// 닉네임 변경에 필요한 아이템을 확인하는 인풋이 변동될 경우의 상황
        /// </summary>
        public void OnChangeInput()
        {
            string name = Find<UIInput>("Name").value;

            // Length counts UTF-16 chars: "AB" passes, while "A", any 9-character name and the
            // current team name do not.
            if (name.Length >= 2 && name.Length <= 8 && CommonData.team.name != name)
            {
                Find<UIButton>("ConfirmBtn").isEnabled = true;
                LableStyles.ButtonGrayed4(Find<UILabel>("ConfirmBtn/Label"), true);
            }
            else
            {
                Find<UIButton>("ConfirmBtn").isEnabled = false;
                LableStyles.ButtonGrayed4(Find<UILabel>("ConfirmBtn/Label"), false);
            }

        }
        
        /// <summary>
        /// 이니셜 피스로 닉네임을 교체할 때.
        /// </summary>
        private IEnumerator PostProductPurchase(string name)
        {
            Loading = true;

            try
            {
                // Params            
                var param = new Dictionary<string, object>();
                // Only productId is sent; the typed name is not part of this request.
                param.Add("productId", productId);

                using (HttpRequest r = HttpApi.Request("POST", "/products/product_purchase", param))
                {
                    yield return StartCoroutine(r.Send());
                    if (r.IsSucceeded)
                    {
                        // On success the user and team data in DataSource are replaced from the
                        // response.
                        DataSource.Instance.SetDataValue("/user", r.DictPrm<User>("user"));

                        DataSource.Instance.SetDataValue("/team", r.DictPrm<Team>("team"));

                        
                    }
                    else
                    {
                        Debug.LogWarning("PostProductPurchase  fail." + r.State.ToString());
                    }

                }
            }
            finally
            {
                Loading = false;
            }
            // Runs once the purchase request ends, on success and on failure alike, after Loading
            // was cleared here.
            yield return StartCoroutine(PostReceiveCommonItem(name));
        }

        private IEnumerator PostReceiveCommonItem(string name)
        {
            Loading = true;

            try
            {
                //Params
                var param = new Dictionary<string, object>();

                // The request carries userInventoryId and quantity, both 1; the typed name goes
                // only to the completion popup.
                param.Add("userInventoryId", 1);
                param.Add("quantity", 1);
                
                using (HttpRequest r = HttpApi.Request("POST", "/user/receive_common_item", param))
                {
                    yield return StartCoroutine(r.Send());
                    if (r.IsSucceeded)
                    {
                        DataSource.Instance.SetDataValue("/user", r.DictPrm<User>("user"));

                        // Opened only on success. On failure no message is shown and this popup
                        // stays open.
                        PopupState popup = UIManager.Instance.Popup<TeamNameChangeCompletePopup>().Open(name);
                        
                        // Dismissing the completion popup through cancel also closes this one.
                        popup.OnCancel = p =>
                        {
                            Close();
                        };
                        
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
