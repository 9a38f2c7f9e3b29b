/*
 * Shows a sanction notice built from an ErrorResult. Open displays the popup and fills its message
 * and end-time labels. It then starts a coroutine that swaps a character texture every second for
 * as long as the coroutine runs. The end time arrives as milliseconds since the Unix epoch and is
 * moved forward by nine hours before it is formatted.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using UnityEngine;

namespace HRBall.Popup
{
    public class BannedInfoPopup : NGUIPopup
    {
        public PopupState Open(ErrorResult result)
        {
            ShowPopup();
            RenderPopup(result);
            // The coroutine is started by name, so StopCoroutine("StartAni") can stop it. Its loop
            // has no exit of its own.
            StartCoroutine("StartAni");

            return state;
        }

        protected override void OnFirstShow()
        {

        }

        protected override void OnShow()
        {

        }

        void RenderPopup(ErrorResult result) {
            //제재 팝업
            UnityEngine.GameObject go = Find("Info/Scroll/Table");

            string msg = result.message;
            UIUtils.Find<UILabel>(go, "Message").text = msg;

            System.DateTime origin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            // result.endDtm is read as epoch milliseconds, and AddHours(9) adds a fixed nine hours
            // to that UTC value. For example, endDtm 0 is shown as 1970.01.01 (09:00).
            System.DateTime endDtm = origin.AddMilliseconds(result.endDtm).AddHours(9);

            UIUtils.Find<UILabel>(go, "Dtm/EndDtm").text = string.Format("{0:yyyy.MM.dd}", endDtm);
            // The parentheses in the format are literal characters, so the label reads like
            // "(09:00)".
            UIUtils.Find<UILabel>(go, "Dtm/EndTime").text = string.Format("{0:(HH:mm)}", endDtm);
        }

        IEnumerator StartAni()
        {
            int index = 1;

            while (true) {
                yield return new WaitForSeconds(1);

                // index starts at 1, so the first tick sets it to 2 and later ticks alternate 1,
                // 2, 1. The texture name therefore alternates between charac_S_01 and charac_S_02.
                if (index == 2) index--;
                else index++;

                Find<UITexture>("Frame/Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("2dmodel", string.Format("charac_S_0{0}", index));
            }
        }

    }
}
