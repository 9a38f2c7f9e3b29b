/*
 * Shows a download notice. Open fills in the title, a size message and a character image before
 * showing. OpenComplete shows the popup without changing what it displays.
 */
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class DownloadNoticePopup : NGUIPopup
    {
        public PopupState Open( long fileSize ) {
            // Converts bytes to megabytes by dividing by 1024 twice. For example, 5,242,880 bytes
            // gives 5, which the "0.00" format on the next line shows as 5.00.
            float mb = fileSize / 1024.0f / 1024.0f;
            Find<UILocalize>("Title/Label").key = "download_start_title01";
            Find<UILabel>("Content/Label").LocalizedText( "download_start_text01", mb.ToString( "0.00" ) );
            Find<UITexture>("Content/Char").mainTexture = UnityEngine.Resources.Load<Texture>("Texture/charac_mini_03");
            return ShowPopup();
        }

        public PopupState OpenComplete() {
            return ShowPopup();
        }
    }
}
