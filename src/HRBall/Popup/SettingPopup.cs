/*
 * Settings menu popup opened from a menu button popup. It shows immediately, then fetches setting
 * data from the server in a coroutine and caches it so the user-info and option popups can receive
 * it. UpdateSettingData lets another object replace the cached data. ClosePopup closes both this
 * popup and the menu popup that opened it.
 */
using UnityEngine;
using System.Collections;
using Valvador;
using Valvador.UI;
using Valvador.NGUI;
using System.Collections.Generic;
using HRBall;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class SettingPopup : NGUIPopup
    {
        private MenuButtonPopup menuButtonPopup;
        private SettingData settingData;

        public PopupState Open(MenuButtonPopup menuButtonPopup)
        {
            this.menuButtonPopup = menuButtonPopup;
            // The popup is shown before the request starts, so a button pressed before the
            // coroutine finishes passes whatever settingData held at that moment.
            ShowPopup();
            StartCoroutine("GetSettingData");
            return state;
        }

        protected override void OnShow()
        {
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Buttons/UserInfoBtn").onClick, OnClickUserInfoBtn);
            EventDelegate.Add(Find<UIButton>("Buttons/SettingBtn").onClick, OnClickSettingBtn);
            EventDelegate.Add(Find<UIButton>("Buttons/OfficialHomeBtn").onClick, OnClickOfficialHomeBtn);
            EventDelegate.Add(Find<UIButton>("Buttons/TermsBtn").onClick, OnClickTermsBtn);
            EventDelegate.Add(Find<UIButton>("Buttons/LicenceBtn").onClick, OnClickLicenceBtn);
            EventDelegate.Add(Find<UIButton>("Buttons/BuyInfoBtn").onClick, OnClickBuyInfoBtn);
            // The version label is written once, on first show, from the build settings' app
            // version.
            Find<UILabel>("Frame/Version").Text("Ver {0}", BuildPhaseSetting.Instance.appVersion);
        }

        IEnumerator GetSettingData()
        {
            // The finally block clears Loading whether the request completes or throws, and the
            // using block disposes the request.
            Loading = true;
            try
            {
                using (var req = HttpApi.GetSettingData ())
                {
                    yield return req.Send();

                    settingData = req.GetObject<SettingData> ();
                }
            }
            finally
            {
                Loading = false;
            }
        }

        public void UpdateSettingData(SettingData data)
        {
            settingData = data;
        }

        void OnClickUserInfoBtn()
        {
            // Passes this popup itself along with the cached data.
            UIManager.Instance.Popup<UserInfoPopup>().Open(this, settingData);
        }

        void OnClickSettingBtn()
        {
            UIManager.Instance.Popup<OptionSettingPopup>().Open(settingData);
        }

        void OnClickOfficialHomeBtn()
        {
            SingletonMonoBehaviour<ToyManager>.Instance.ShowOfficialHome ();
        }

        void OnClickFAQBtn()
        {
            SingletonMonoBehaviour<ToyManager>.Instance.ShowFAQ ();
        }

        void OnClickTermsBtn()
        {
            UIManager.Instance.Popup<TermsPopup>().Open();
        }

        void OnClickLicenceBtn()
        {
            UIManager.Instance.Popup<LicensePopup>().Open();
        }

        void OnClickBuyInfoBtn()
        {
            UIManager.Instance.Popup<GoodsShopDiamondHistoryPopup>().Open();
        }


        /// <summary>
        /// Closes the opener first and then itself; this needs Open to have set menuButtonPopup.
        /// </summary>
        public void ClosePopup()
        {
            this.menuButtonPopup.Close();
            Close();
        }

    }
}
