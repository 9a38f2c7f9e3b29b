/*
 * Shows sound and push-notification options and applies each change as the player makes it. Open
 * stores the SettingData and shows the popup. It then copies the SoundManager volumes and on/off
 * states into sliders and check marks, and copies the push flags into check boxes. Slider and
 * click handlers write straight to SoundManager. The Ball and TeamFacility push switches live only
 * in PlayerPrefs, while the other push switches flip fields of the stored SettingData and post the
 * whole record to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class OptionSettingPopup : NGUIPopup
    {
        /// <summary>
        /// Held by reference from Open; the push handlers change it in place and PostSettingData
        /// sends it, so the caller's object also sees the toggled values.
        /// </summary>
        private SettingData settingData;

        public PopupState Open(SettingData settingData)
        {
            // Stored before anything else because the click handlers and PostSettingData read this
            // field for as long as the popup stays open.
            this.settingData = settingData;
            ShowPopup();
            SetSound();
            SetPushBtn(this.settingData);
            return state;
        }

        protected override void OnShow()
        {
        }

        protected override void OnFirstShow()
        {
        }

        private void SetSound()
        {
            // Sliders start at the current SoundManager volumes; the value-change callbacks below
            // write whatever the slider reports back to SoundManager.
            Find<UISlider>("Sound/BGMGauge").value = SoundManager.Instance.bgmVolume;
            Find<UISlider>("Sound/SEGauge").value = SoundManager.Instance.seVolume;
            Find<UISlider>("Sound/SFXGauge").value = SoundManager.Instance.sfxVolume;
            SetCheckState("BGM", SoundManager.Instance.soundBGMState);
            SetCheckState("SE", SoundManager.Instance.soundSEState);
            SetCheckState("SFX", SoundManager.Instance.soundSFXState);
        }
        /// <summary>
        /// Mirrors one sound channel's on/off state: exactly one of the On and Off marks is active,
        /// and the gauge's BoxCollider is disabled while the channel is off, so NGUI delivers no
        /// input to that slider.
        /// </summary>
        private void SetCheckState(string name, bool state)
        {
            // name fills the {0} placeholder, e.g. "BGM" gives Sound/BGMCheck/On and
            // Sound/BGMGauge.
            Find("Sound/{0}Check/On", name).SetActive(state);
            Find("Sound/{0}Check/Off", name).SetActive(!state);
            Find<BoxCollider>("Sound/{0}Gauge", name).enabled = state;

            if (state)
            {
                Find<UISprite>("Sound/{0}Gauge/Gauge", name).spriteName = "com_gauge_L_blue";
            }
            else
            {
                Find<UISprite>("Sound/{0}Gauge/Gauge", name).spriteName = "com_gauge_L_blue";
            }
        }

        /// <summary>
        /// The server-backed push flags come from settingData, and the Ball and TeamFacility flags
        /// come from PlayerPrefs.
        /// </summary>
        private void SetPushBtn(SettingData settingData)
        {
            SetCheckBox("PushCheck", settingData.pushOn);
            SetCheckBox("Friend", settingData.pushFriend);
            SetCheckBox("Clan", settingData.pushClan);
            SetCheckBox("Ranking", settingData.pushRanking);
            SetCheckBox("Trade", settingData.pushTrade);
            // Push/Col is active only while the master push switch is off; the PushCheck click
            // case keeps it in step afterwards.
            Find("Push/Col").SetActive(!settingData.pushOn);

            // Flags are stored as the strings bool.ToString produces ("True" or "False") and
            // parsed back with Convert.ToBoolean; a key never written defaults to "True", so these
            // pushes start enabled.
            bool ballPush = System.Convert.ToBoolean(PlayerPrefs.GetString("BallPush", "True"));
            bool facilityPush = System.Convert.ToBoolean(PlayerPrefs.GetString("TeamFacilityPush", "True"));
            // AllPush is rewritten from the server-side master flag every time the popup opens,
            // not only when the switch is clicked.
            PlayerPrefs.SetString("AllPush", settingData.pushOn.ToString());

            SetCheckBox("Ball", ballPush);
            SetCheckBox("TeamFacility", facilityPush);
        }
        private void SetCheckBox(string btnName, bool isOn)
        {
            // Looks up the button under the Push node, e.g. "Trade" shows one of Push/Trade/On and
            // Push/Trade/Off and hides the other.
            UIUtils.Find(Find("Push"), "{0}/On", btnName).SetActive(isOn);
            UIUtils.Find(Find("Push"), "{0}/Off", btnName).SetActive(!isOn);
        }

        /// <summary>
        /// Slider callbacks pass the value straight through; nothing here clamps it or saves it
        /// anywhere beyond SoundManager.
        /// </summary>
        public void OnBGMValueChange(float value)
        {
            SoundManager.Instance.bgmVolume = value;
        }
        public void OnSEValueChange(float value)
        {
            SoundManager.Instance.seVolume = value;
        }
        public void OnSFXValueChange(float value)
        {
            SoundManager.Instance.sfxVolume = value;
        }
        /// <summary>
        /// Inverts the BGM state on SoundManager, then redraws the marks, collider and gauge from
        /// the new value.
        /// </summary>
        public void OnClickBGMState(GameObject sender)
        {
            if (SoundManager.Instance.soundBGMState)
            {
                SoundManager.Instance.soundBGMState = false;
            }
            else
            {
                SoundManager.Instance.soundBGMState = true;
            }
            SetCheckState("BGM", SoundManager.Instance.soundBGMState);
        }
        public void OnClickSEState(GameObject sender)
        {
            if (SoundManager.Instance.soundSEState)
            {
                SoundManager.Instance.soundSEState = false;
            }
            else
            {
                SoundManager.Instance.soundSEState = true;
            }
            SetCheckState("SE", SoundManager.Instance.soundSEState);
        }
        public void OnClickSFXState(GameObject sender)
        {
            if (SoundManager.Instance.soundSFXState)
            {
                SoundManager.Instance.soundSFXState = false;
            }
            else
            {
                SoundManager.Instance.soundSFXState = true;
            }
            SetCheckState("SFX", SoundManager.Instance.soundSFXState);
        }

        /// <summary>
        /// sender.name picks the switch, so the button GameObjects must be named exactly as the
        /// cases; any other name does nothing.
        /// </summary>
        public void OnClickPushOption(GameObject sender)
        {
            bool on;
            switch (sender.name)
            {
                case "Ball":
                    // Local-only switch: read the stored flag, invert it, redraw it and save it.
                    // Turning it off also cancels the local notifications already scheduled for
                    // that type; turning it on schedules nothing here.
                    on = System.Convert.ToBoolean(PlayerPrefs.GetString("BallPush", "True"));
                    on = !on;
                    SetCheckBox(sender.name, on);
                    PlayerPrefs.SetString("BallPush", on.ToString());
                    if (!on)
                    {
                        ToyManager.Instance.CancelTypeAllLocalPush(ToyManager.PushType.Ball);
                    }
                    break;
                case "TeamFacility":
                    on = System.Convert.ToBoolean(PlayerPrefs.GetString("TeamFacilityPush", "True"));
                    on = !on;
                    SetCheckBox(sender.name, on);
                    PlayerPrefs.SetString("TeamFacilityPush", on.ToString());
                    if (!on)
                    {
                        ToyManager.Instance.CancelTypeAllLocalPush(ToyManager.PushType.TeamFacility1);
                    }
                    break;
                case "Friend":
                    // Server-backed switches flip the field on settingData and post the whole
                    // record. StartCoroutine with a string finds the method by name, so renaming
                    // PostSettingData breaks these calls.
                    settingData.pushFriend = !settingData.pushFriend;
                    SetCheckBox(sender.name, settingData.pushFriend);
                    StartCoroutine("PostSettingData");
                    break;
                case "Clan":
                    settingData.pushClan = !settingData.pushClan;
                    SetCheckBox(sender.name, settingData.pushClan);
                    StartCoroutine("PostSettingData");
                    break;
                case "Ranking":
                    settingData.pushRanking = !settingData.pushRanking;
                    SetCheckBox(sender.name, settingData.pushRanking);
                    StartCoroutine("PostSettingData");
                    break;
                case "Trade":
                    settingData.pushTrade = !settingData.pushTrade;
                    SetCheckBox(sender.name, settingData.pushTrade);
                    StartCoroutine("PostSettingData");
                    break;
                case "PushCheck":
                    // Master switch: besides posting, it updates Push/Col and AllPush, and when it
                    // is turned off it cancels every scheduled local notification regardless of
                    // the Ball and TeamFacility flags.
                    settingData.pushOn = !settingData.pushOn;
                    SetCheckBox(sender.name, settingData.pushOn);
                    Find("Push/Col").SetActive(!settingData.pushOn);
                    PlayerPrefs.SetString("AllPush", settingData.pushOn.ToString());
                    StartCoroutine("PostSettingData");
                    if (!settingData.pushOn)
                    {
                        ToyManager.Instance.CancelAllLocalPush();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Posts every setting field to /user/setting as string name/value pairs, not only the
        /// field that changed.
        /// </summary>
        IEnumerator PostSettingData()
        {
            // Loading is raised for the duration of the request and cleared in finally, so an
            // exception thrown while sending does not leave it set.
            Loading = true;

            try
            {
                using (HttpRequest req = HttpApi.Post("/user/setting",
                    "type", settingData.pushType,
                    "monthly_income", settingData.monthlyIncome.ToString(),
                    "blacklist", settingData.blacklist.ToString(),
                    "trade_blacklist", settingData.tradeBlacklist.ToString(),
                    "push_friend", settingData.pushFriend.ToString(),
                    "push_clan", settingData.pushClan.ToString(),
                    "push_ranking", settingData.pushRanking.ToString(),
                    "push_trade", settingData.pushTrade.ToString(),
                    "push_event", settingData.pushEvent.ToString()))
                {
                    // Waits for req.Send to finish before leaving the using block, which disposes
                    // the request.
                    yield return StartCoroutine(req.Send());
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
