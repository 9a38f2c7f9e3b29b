using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    /// <summary>
    /// Lets the player pick the platform account (toy) to sign in with: 1 is the live platform
    /// ("MX"), 2 the QA one. The choice is returned through the popup's int result; a close that
    /// no button caused gives -1.
    /// </summary>
    public class SelectToyPopup : NGUIPopup
    {
        bool isUserAction;

        public PopupState<int> OpenToy()
        {
            isUserAction = false;
            return ShowPopup<int>();
        }

        protected override void OnResult(PopupResults result)
        {
            if (false == isUserAction)
                state.ResultParam = -1;
            base.OnResult(result);
        }

        public void OnClickMXBtn()
        {
            Select(1);
        }

        public void OnClickQABtn()
        {
            Select(2);
        }

        void Select(int toy)
        {
            isUserAction = true;
            state.ResultParam = toy;
            Close();
        }
    }
}
