/*
 * Plays the completion sound and shows the help-complete popup layer, returning its state for the
 * caller to watch; it fills in no data of its own.
 */
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    /// <summary>
    /// チーム施設工事手伝い完了ポップアップ
    /// </summary>
    public class TFHelpCompletePopup : NGUIPopup
    {

        /// <summary>
        /// ポップアップを開く
        /// </summary>
        public PopupState Open()
        {
            SoundManager.Instance.PlaySoundByKey("SHOW_TF_COMPLETE_TRANING");
            InitPopup();
            ShowLayer();
            return state;
        }

        /// <summary>
        /// ポップアップの初期化・表示
        /// </summary>
        void InitPopup()
        {
        }
    }
}
