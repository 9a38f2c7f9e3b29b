/*
 * Shows account details from the settings screen and handles logout and account linking. Open
 * keeps the calling SettingPopup and the SettingData, then renders the member code, the join date
 * and a login-type icon. It enables either logout or account attach, depending on whether the
 * login is a guest. Logout and provider change run as coroutines that are started by name.
 * ChangeAuthProvider confirms with the user and calls the server; on success it refetches the
 * settings and pushes them back into the SettingPopup.
 */
using Valvador.NGUI;
using Valvador.UI;
using WELVIVIK;
using HRBall.Common;
using System.Collections;
using System;
using UnityEngine;

namespace HRBall.Popup
{
    public class UserInfoPopup : NGUIPopup
    {
        /// <summary>
        /// Optional back-reference: when it is null, the refreshed settings are not pushed back and
        /// the login-error path skips the logout.
        /// </summary>
        private SettingPopup settingPopup;
        private DataModel.SettingData settingData;

        public PopupState Open(SettingPopup settingPopup, DataModel.SettingData data)
        {
            this.settingPopup = settingPopup;
            this.settingData = data;

            ShowPopup();
            RenderPopup(settingData);

            return state;
        }

        void RenderPopup(DataModel.SettingData data)
        {
            // The join time is milliseconds since 1970-01-01 shifted forward nine hours, shown as
            // yyyy/MM/dd.
            DateTime dateTime = new DateTime(1970, 1, 1);
            DateTime joinDate = dateTime.AddMilliseconds(data.joinDtm).AddHours(9);

            Find<UILabel>("Frame/UserNum").text = CommonData.user.memberCode;
            NGUIUtils.Text(Find<UILabel>("Frame/JoinDate"), "{0:yyyy/MM/dd}", joinDate);

            // Guests can attach an account but cannot log out; the disabled button's label turns
            // grey (123,123,123) and the enabled one's turns light (192,240,255).
            if (data.authProvider == Convert.ToInt32(NPLoginType.NPLoginTypeGuest))
            {
                Find<UISprite>("Frame/LoginType").spriteName = "icon_guest";
                Find<UIButton>("Frame/LogoutBtn").isEnabled = false;
        	    Find<UILabel>("Frame/LogoutBtn/Label").color = new Color32(123, 123, 123, 255);
                Find<UIButton>("Frame/AccountAttachBtn").isEnabled = true;
                Find<UILabel>("Frame/AccountAttachBtn/Label").color = new Color32(192, 240, 255, 255);
            }
            else
            {
                // A provider that matches none of these keeps whatever sprite was set before.
                if(data.authProvider == Convert.ToInt32(NPLoginType.NPLoginTypeFaceBook))
                {
                    Find<UISprite>("Frame/LoginType").spriteName = "icon_facebook";
                }
                else if(data.authProvider == Convert.ToInt32(NPLoginType.NPLoginTypeGooglePlus))
                {
                    Find<UISprite>("Frame/LoginType").spriteName = "icon_google";
                }
                else if(data.authProvider == Convert.ToInt32(NPLoginType.NPLoginTypeTwitter))
                {
                    Find<UISprite>("Frame/LoginType").spriteName = "icon_twitter";
                }
                else if (data.authProvider == Convert.ToInt32(NPLoginType.NPLoginTypeEmail))
                {
                    Find<UISprite>("Frame/LoginType").spriteName = "icon_email";
                }

                Find<UIButton>("Frame/LogoutBtn").isEnabled = true;
                Find<UILabel>("Frame/LogoutBtn/Label").color = new Color32(192, 240, 255, 255);
                Find<UIButton>("Frame/AccountAttachBtn").isEnabled = false;
                Find<UILabel>("Frame/AccountAttachBtn/Label").color = new Color32(123, 123, 123, 255);
            }
        }

        public void OnClickCopyClipboard()
        {
            // Copies the displayed text, which is the member code set in RenderPopup.
            SystemClipboard.SetClipboardText(Find<UILabel>("Frame/UserNum").text);
        }

        public void OnclickPasteClipboard()
        {
            UIManager.Instance.Popup<MessagePopup>().Open(SystemClipboard.GetClipboardText(), false);
        }

        public void OnClickLogout()
        {
            var ps = UIManager.Instance.Popup<LogoutPopup>().Open();
            // Logout starts only when the confirmation popup reports OK, and the coroutine is
            // named by string.
            ps.OnOK = (p) => StartCoroutine("ToyLogout");
        }

        public void OnClickChangeProvider()
        {
            StartCoroutine("ChangeAuthProvider");
        }

        IEnumerator ToyLogout()
        {
            // Loading stays on after a successful logout because the screen moves to login.
            Loading = true;

            NPListener npListener;
            int resultCode;
            string resultInfo;

            npListener = ToyManager.Instance.ToyLogout();
            yield return StartCoroutine(npListener.WaitUntilDone());
            npListener.GetResult(out resultCode, out resultInfo);

            // On failure the loading state is cleared and no login view is shown.
            if (resultCode == (int)NPError.NPErrorCodeSucceeded)
            {
                HRBallUIManager.Instance.GoToLogin();
            }
            else
            {
                Loading = false;
            }
        }

        IEnumerator ChangeAuthProvider()
        {
            // result gates the success path and loginError gates the forced logout; both start
            // false, so a guest cancel or any other response code ends with neither.
            bool result = false;
            bool loginError = false;
            Common.ComCharaInitializingManager.ErrorCode comCode;

            // ゲストログインの場合はuidを送信
            if (settingData.authProvider == Convert.ToInt32(NPLoginType.NPLoginTypeGuest))
            {
                var confirm = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("account_attached_confirm"), PopupResults.OK | PopupResults.Cancel);
                yield return StartCoroutine(confirm.WaitForCompletion());
                if (confirm.Result == PopupResults.OK)
                {
                    // Guest linking sends the uid; result is set true once the call returns, and
                    // CommonData.httpErrorFlag.Code then decides success below.
                    yield return StartCoroutine(HttpApi.AuthProviderChange(settingData.uid));
                    result = true;
                }
                else
                {
                    Close();
                }
            }
            else
            {
                Loading = true;
                // iPhoneはGameCenter、AndroidはGoogle+
                yield return StartCoroutine(ToyManager.Instance.ToyConnectGamePlatform().WaitUntilDone());
                Loading = false;

                var confirm = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("account_credential_confirm"), PopupResults.OK | PopupResults.Cancel);
                yield return StartCoroutine(confirm.WaitForCompletion());

                if (confirm.Result == PopupResults.OK)
                {
                    // Replaces the shared HTTP error action, so a failure during the following
                    // calls opens the account_link_dialog_caption_4 message.
                    CommonData.httpErrorFlag.Action = () =>
                    {                       
                        UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("account_link_dialog_caption_4"));
                    };

                    // 認証タイプ変更
                    Loading = true;
                    int result2;
                    yield return StartCoroutine(Common.ComCharaInitializingManager.AuthProviderChange((response) =>
                    {
                        result2 = response.resultCode;
                        comCode = response.errorCode;
                    }));

                    // ログイン
                    Loading = true;
                    // A resultCode of 0 counts as success and 1 as a login error; any other code
                    // sets neither flag.
                    yield return StartCoroutine(Common.ComCharaInitializingManager.Login((response) =>
                    {
                        result = (response.resultCode == 0);
                        loginError = (response.resultCode == 1);
                        comCode = response.errorCode;
                    }));
                }
                else
                {
                    // Declining after the platform connect logs out through HRBallUIManager's
                    // coroutine and then closes this popup.
                    HRBallUIManager.Instance.StartCoroutine(HRBallUIManager.Instance.ToyLogout());
                    Close();
                }
                Loading = false;
            }

            // Waits one frame before checking the outcome.
            yield return null;

            // Needs both the result flag and an HTTP error code of zero; e.g. guest linking that
            // hit an HTTP error leaves Code non-zero and does nothing further here.
            if (result && CommonData.httpErrorFlag.Code == 0)
            {
                Close();
                // The refetched settings replace settingData before they are handed to the
                // SettingPopup.
                yield return StartCoroutine(HttpApi.GetSetting((data) =>
                {
                    settingData = data;
                }));

                UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("account_attached_confirm2"), PopupResults.OK);
                if (settingPopup != null)
                {
                    settingPopup.UpdateSettingData(settingData);
                    
                }
            }
            else if (loginError)
            {
                if (settingPopup != null)
                {
                    // Logout runs on HRBallUIManager only when a SettingPopup was supplied; this
                    // popup closes either way.
                    HRBallUIManager.Instance.StartCoroutine(HRBallUIManager.Instance.ToyLogout());
                }
                Close();
            }
        }
    }
}
