/*
 * A message dialog with OK, Cancel and Close buttons chosen by a PopupResults flag set. Open
 * stores the text, localized when it is a key, together with the flags, and then shows the popup.
 * OnShow then turns on only the flagged buttons and fills the label. OkEffectOn switches on the OK
 * effect that each Open turns off.
 */
namespace HRBall.Popup
{
    using HRBall.Common;
    using HRBall.DataModel;
    using Valvador.UI;
    using Valvador.NGUI;
    using UnityEngine;
    using HRBall.View;

    public class MessagePopup : NGUIPopup
    {
        [SerializeField]
        private UILabel messageLabel;

        [SerializeField]
        private GameObject ok;

        [SerializeField]
        private GameObject cancel;

        [SerializeField]
        private GameObject close;

        private PopupResults results;

        private string message;

        Vector3 okPosition;
        Vector3 cancelPosition;
        bool retryButton;

        public PopupState Open(string message, bool retryButton = false)
        {            
            // Defaults to Close only. A trimmed message whose last character
            // UnicodeUtils.IsQuestionMark accepts gets OK and Cancel instead; for example, a
            // message ending in "?" hides Close.
            this.results = PopupResults.Close;
            // Only changes the Close button's label key, from confirm to retry.
            this.retryButton = retryButton;

            message = this.GetMessage(message).Trim();
            if (message.Length > 0 && UnicodeUtils.IsQuestionMark(message[message.Length - 1]))
            {
                this.results = PopupResults.OK | PopupResults.Cancel;
            }

            this.message = message;

            this.Find<EffectManager>("OK").Set(false);

            return this.ShowPopup();
        }

        public PopupState Open(string message, PopupResults results)
        {
            // This overload neither trims nor inspects the text, and the caller's flags are used
            // as given.
            this.message = this.GetMessage(message);
            this.results = results;

            this.Find<EffectManager>("OK").Set(false);

            return this.ShowPopup();
        }

        protected override void OnFirstShow()
        {
        }
        
        protected override void OnShow()
        {
            this.close.GetComponentInChildren<UILocalize>(true).key = (!retryButton) ? "common_button_confirm" : "common_button_retry";

            // Each button is shown only when its own flag is in results, so OK | Cancel hides
            // Close.
            this.ok.SetActive((this.results & PopupResults.OK) == PopupResults.OK);
            this.cancel.SetActive((this.results & PopupResults.Cancel) == PopupResults.Cancel);
            this.close.SetActive((this.results & PopupResults.Close) == PopupResults.Close);

            if (this.messageLabel != null)
            {
                this.messageLabel.text = this.message;
            }
        }

        private string GetMessage(string message)
        {
            // Strings that are not keys pass through unchanged, so callers may pass either a key
            // or literal text.
            if (Localization.Exists(message))
            {
                return Localization.Get(message);
            }

            return message;
        }
        //EFFECT

        public void OkEffectOn()
        {
            this.Find<EffectManager>("OK").Set(true);
        }
    }
}
