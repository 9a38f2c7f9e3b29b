/*
 * Shows a clan management popup with three tabs: join requests to accept or refuse, members whose
 * position can be changed, and members who can be expelled. Open stores the member list and the
 * auto-join flag and looks up the viewer's own position, which later decides which row buttons
 * appear. OnFirstShow wires the tab buttons and list callbacks, and OnShow resets the scroll
 * panels and fills the request list from the data given to Open. Each tab click fetches the full
 * member list from the server again, stores it in CommonData and binds that tab's sublist. Row
 * buttons start coroutines that post accept, appoint, expel or auto-join changes, and every
 * request coroutine sets Loading while it runs and clears it in a finally block.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Data.Json;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class ClanManagementPopup : NGUIPopup
    {
        /// <summary>
        /// Member names match the TabButtons children and panel roots used in the Find paths below,
        /// and the enum is passed as the type argument to LayerUtils.SetupTabs and SelectTab.
        /// </summary>
        public enum Tabs
        {
            Confirm,
            Position,
            Expulsion,
        }

        /// <summary>
        /// List handed to Open; OnShow reads its requestJoinUsers, while the tab fetches replace
        /// the copy in CommonData rather than this field.
        /// </summary>
        private ClanMemberList clanMemberList;
        /// <summary>
        /// Viewer's own position, looked up once in Open; DrawPositionList and DrawExpulsionList
        /// use it to decide whether a sub-master row gets its button.
        /// </summary>
        private ClanPosition myPosition;
        /// <summary>
        /// Auto-join flag that drives the On/Off button state; OnClickAuto changes it before the
        /// server has answered.
        /// </summary>
        private bool isAuto;

        public ClanManagementPopup()
        {
        }

        public PopupState Open(ClanMemberList clanMemberList, bool isAuto)
        {
            this.clanMemberList = clanMemberList;
            this.isAuto = isAuto;
            // List.Find returns null when the current user is not in joinedUsers, and reading
            // clanPosition would then throw, so the list passed in must contain the viewer.
            myPosition = clanMemberList.joinedUsers.Find(p => p.userId == CommonData.user.id).clanPosition;

            return ShowPopup();
        }

        /// <summary>
        /// Wires each tab button to its Draw method plus a click sound, the auto-join On/Off
        /// buttons to OnClickAuto, and each scroll panel's row-creation and render callbacks.
        /// </summary>
        protected override void OnFirstShow()
        {
            // tab
            EventDelegate.Add(Find<UIButton>("TabButtons/Confirm").onClick, () =>
            {
                DrawConfirmTab();
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("TabButtons/Position").onClick, () =>
            {
                DrawPositionTab();
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("TabButtons/Expulsion").onClick, () =>
            {
                DrawExpulsionTab();
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            // Confirm
            EventDelegate.Add(Find<UIButton>("Confirm/Auto/On").onClick, () =>
            {
                OnClickAuto(true);
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            EventDelegate.Add(Find<UIButton>("Confirm/Auto/Off").onClick, () =>
            {
                OnClickAuto(false);
                SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
            });

            // OnCreateItem attaches button handlers to a row object and RenderItem fills it from a
            // data value; the handlers read the row's DataHolder when clicked, so they act on
            // whatever item the row shows at that moment.
            Find<DataScrollPanel>("Confirm/List/Scroll/Data").OnCreateItem = OnCreateConfirmList;
            Find<DataScrollPanel>("Confirm/List/Scroll/Data").RenderItem = DrawConfirmList;

            // List
            Find<DataScrollPanel>("Position/List/Scroll/Data").OnCreateItem = OnCreatePositionList;
            Find<DataScrollPanel>("Position/List/Scroll/Data").RenderItem = DrawPositionList;

            Find<DataScrollPanel>("Expulsion/List/Scroll/Data").OnCreateItem = OnCreateExpulsionList;
            Find<DataScrollPanel>("Expulsion/List/Scroll/Data").RenderItem = DrawExpulsionList;

            LayerUtils.SetupTabs<Tabs>(this, null);
        }

        protected override void OnShow()
        {
            // All three lists are scrolled back to the start on every show, not just the Confirm
            // list being filled.
            Find<DataScrollPanel>("Confirm/List/Scroll/Data").ResetPosition();
            Find<DataScrollPanel>("Position/List/Scroll/Data").ResetPosition();
            Find<DataScrollPanel>("Expulsion/List/Scroll/Data").ResetPosition();

            // The lines after this repeat DrawConfirmTab's button styling but don't start
            // GetConfirmMembers, so the request list shown first comes from the list given to
            // Open, not a fresh fetch.
            LayerUtils.SelectTab<Tabs>(this, Tabs.Confirm);
            // The button for the current state is disabled and its sprite shown; for isAuto true,
            // On is disabled with its sprite visible and a blue label (48,200,255), while Off is
            // enabled, sprite hidden, label grey (180,180,180).
            Find<UIButton>("Confirm/Auto/On").isEnabled = !isAuto;
            Find<UIButton>("Confirm/Auto/Off").isEnabled = isAuto;
            Find("Confirm/Auto/On/Sprite").SetActive(isAuto);
            Find("Confirm/Auto/Off/Sprite").SetActive(!isAuto);
            Find<UILabel>("Confirm/Auto/On/Label").color = isAuto ? new Color32(48, 200, 255, 255) : new Color32(180, 180, 180, 255);
            Find<UILabel>("Confirm/Auto/Off/Label").color = isAuto ? new Color32(180, 180, 180, 255) : new Color32(48, 200, 255, 255);
            Find<DataHolder>("Confirm/List/Scroll/Data").Data = clanMemberList.requestJoinUsers;
        }

        // OnCreateList
        private void OnCreateConfirmList(GameObject go)
        {
            // Confirm and Refuse share one handler and differ only in the isAccept flag sent to
            // the server.
            EventDelegate.Add(go.Find<UIButton>("Confirm/ConfirmBtn").onClick, () =>
            {
                OnClickConfirmBtn(go, true);
            });

            EventDelegate.Add(go.Find<UIButton>("Confirm/RefuseBtn").onClick, () =>
            {
                OnClickConfirmBtn(go, false);
            });

            // Request rows hold a RequestedJoinUser, so their detail button uses the id-based
            // handler, while member rows use the ClanMember handler.
            EventDelegate.Add(go.Find<UIButton>("TeamInfoBtn").onClick, () =>
            {
                OnClickDetailRequestUserBtn(go);
            });
        }

        private void OnCreatePositionList(GameObject go)
        {
            EventDelegate.Add(go.Find<UIButton>("Position/PositionBtn").onClick, () =>
            {
                OnClickPositionBtn(go);
            });

            EventDelegate.Add(go.Find<UIButton>("TeamInfoBtn").onClick, () =>
            {
                OnClickDetailClanMemberBtn(go);
            });
        }

        private void OnCreateExpulsionList(GameObject go)
        {
            EventDelegate.Add(go.Find<UIButton>("Expulsion/ExpulsionBtn").onClick, () =>
            {
                OnClickExpulsionBtn(go);
            });

            EventDelegate.Add(go.Find<UIButton>("TeamInfoBtn").onClick, () =>
            {
                OnClickDetailClanMemberBtn(go);
            });
        }

        private void OnClickDetailClanMemberBtn(GameObject go)
        {
            // The as cast gives null if the row holds another type; Position and Expulsion rows
            // hold ClanMember items from joinedUsers.
            TeamInfoPopup.Open((go.GetComponent<DataHolder>().Data as ClanMember).userId);
        }

        private void OnClickDetailRequestUserBtn(GameObject go)
        {
            // Reads id, not userId, because request rows hold RequestedJoinUser items from
            // requestJoinUsers.
            TeamInfoPopup.Open((go.GetComponent<DataHolder>().Data as RequestedJoinUser).id);
        }

        private void OnClickAuto(bool isAuto)
        {
            // The field and button enabled states change at once, but sprites and label colours
            // stay as they were until DrawConfirmTab or OnShow runs again; a failed request shows
            // the server message and leaves these changes in place.
            this.isAuto = isAuto;

            Find<UIButton>("Confirm/Auto/On").isEnabled = !isAuto;
            Find<UIButton>("Confirm/Auto/Off").isEnabled = isAuto;

            StartCoroutine(PostClanAutoJoin(isAuto));
        }
        
        private void OnClickConfirmBtn(GameObject go, bool isAccept)
        {
            RequestedJoinUser joinUser = go.GetComponent<DataHolder>().Data as RequestedJoinUser;
            // On success PostClanJoinAccept calls DrawConfirmTab, which fetches the list again.
            StartCoroutine(PostClanJoinAccept(joinUser.id, isAccept));
        }

        private void OnClickPositionBtn(GameObject go)
        {
            ClanMember member = go.GetComponent<DataHolder>().Data as ClanMember;
            // The change popup hands back the chosen ClanPosition as ResultParam when OK is
            // pressed.
            PopupState<ClanPosition> popup = UIManager.Instance.Popup<ClanPositionChangePopup>().Open(member);
            popup.OnOK = p =>
            {
                // The member object is given the new position before the request is sent, and the
                // request result does not undo it.
                member.clanPosition = popup.ResultParam;
                StartCoroutine(PostClanJoinAppoint(member.userId, member.clanPosition));
            };
        }

        private void OnClickExpulsionBtn(GameObject go)
        {
            ClanMember member = go.GetComponent<DataHolder>().Data as ClanMember;
            // Expulsion is only requested after OK in the confirmation popup; success fetches the
            // Expulsion tab again.
            PopupState popup = UIManager.Instance.Popup<ClanExpulsionPopup>().Open(member);
            popup.OnOK = p =>
            {
                StartCoroutine(DeleteClanMember(member.userId));
            };
        }

        private void DrawConfirmList(GameObject go, object value)
        {
            // Fills a join request row, turning on its Confirm section with the accept, refuse and
            // date labels.
            RequestedJoinUser data = value as RequestedJoinUser;

            go.Find("Confirm").SetActive(true);

            // 팀로고, 팀레벨, 팀이름, 팀파워
            SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Logo"), data.preferedTeam);

            go.Find<UILabel>("Level").text = "Lv." + data.teamLevel;
            go.Find<UILabel>("Id").text = data.name;
            // Thousands grouping with no decimals, e.g. 1234567 shows as 1,234,567 under a culture
            // that uses commas.
            go.Find<UILabel>("TP/Label").text = string.Format("{0:#,##0}", data.teamPower);

            // 가입신청일
            DateTime startDate = new DateTime(1970, 01, 01);
            // requestedJoinDtm counts milliseconds since 1970-01-01 and a fixed 9 hours is added;
            // e.g. 86,400,000 gives 1970-01-02 00:00, then 09:00, shown as 70/01/02.
            DateTime join = startDate.AddMilliseconds(data.requestedJoinDtm).AddHours(9);
            go.Find<UILabel>("Confirm/Since/Date").text = string.Format("{0:yy/MM/dd}", join);
        }

        private void DrawPositionList(GameObject go, object value)
        {
            ClanMember data = value as ClanMember;

            // Button rule: a master row never has one, a sub-master row has one only when the
            // viewer is master, and any other row always has one; e.g. a sub-master viewer sees it
            // on ordinary members but not on another sub-master.
            if(data.clanPosition == ClanPosition.MASTER)
            {
                go.Find("Position/PositionBtn").SetActive(false);
            }
            else if(data.clanPosition == ClanPosition.SUB_MASTER)
            {
                if(myPosition == ClanPosition.MASTER)
                {
                    go.Find("Position/PositionBtn").SetActive(true);
                }
                else
                {
                    go.Find("Position/PositionBtn").SetActive(false);
                }
            }
            else
            {
                go.Find("Position/PositionBtn").SetActive(true);
            }

            go.Find("Position").SetActive(true);

            // 팀로고, 팀레벨, 팀이름, 팀파워
            SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Logo"), data.preferedTeam);

            go.Find<UILabel>("Level").text = "Lv." + data.teamLevel;
            go.Find<UILabel>("Id").text = data.name;
            go.Find<UILabel>("TP/Label").text = string.Format("{0:#,##0}", data.teamPower);

            // The Since heading comes from the localization key, and the join date below it uses
            // the same epoch-plus-9-hours conversion as request dates.
            go.Find<UILabel>("Position/Since").text = Localization.Get("clan_class_text06");

            // 가입일
            DateTime startDate = new DateTime(1970, 01, 01);
            DateTime join = startDate.AddMilliseconds(data.joinedDtm).AddHours(9);
            go.Find<UILabel>("Position/Since/Date").text = string.Format("{0:yy/MM/dd}", join);

            // The Date/Date label shows the member's totalAttendance count, not a date.
            go.Find<UILabel>("Position/Date/Date").text = data.totalAttendance.ToString();
            go.Find<UILabel>("Position/Position").text = ClanPositionUtils.GetClanPositionName(data.clanPosition);
        }

        private void DrawExpulsionList(GameObject go, object value)
        {
            ClanMember data = value as ClanMember;

            // Same master and sub-master rule as DrawPositionList, applied to the expel button.
            if (data.clanPosition == ClanPosition.MASTER)
            {
                go.Find("Expulsion/ExpulsionBtn").SetActive(false);
            }
            else if(data.clanPosition == ClanPosition.SUB_MASTER)
            {
                if (myPosition == ClanPosition.MASTER)
                {
                    go.Find("Expulsion/ExpulsionBtn").SetActive(true);
                }
                else if (myPosition == ClanPosition.SUB_MASTER)
                {
                    go.Find("Expulsion/ExpulsionBtn").SetActive(false);
                }
            }
            else
            {
                go.Find("Expulsion/ExpulsionBtn").SetActive(true);
            }
            

            go.Find("Expulsion").SetActive(true);

            // 팀로고, 팀레벨, 팀이름, 팀파워
            SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Logo"), data.preferedTeam);

            go.Find<UILabel>("Level").text = "Lv." + data.teamLevel;
            go.Find<UILabel>("Id").text = data.name;
            go.Find<UILabel>("TP/Label").text = string.Format("{0:#,##0}", data.teamPower);

            go.Find<UILabel>("Expulsion/Since").text = Localization.Get("clan_class_text06");

            // 가입일
            DateTime startDate = new DateTime(1970, 01, 01);
            DateTime join = startDate.AddMilliseconds(data.joinedDtm).AddHours(9);
            go.Find<UILabel>("Expulsion/Since/Date").text = string.Format("{0:yy/MM/dd}", join);

            go.Find<UILabel>("Expulsion/Date/Date").text = data.totalAttendance.ToString();
            go.Find<UILabel>("Expulsion/Position").text = ClanPositionUtils.GetClanPositionName(data.clanPosition);
        }

        private void DrawConfirmTab()
        {
            // Restyles the auto-join buttons from isAuto, then fetches the member list again so
            // the request list is current.
            Find<UIButton>("Confirm/Auto/On").isEnabled = !isAuto;
            Find<UIButton>("Confirm/Auto/Off").isEnabled = isAuto;
            Find("Confirm/Auto/On/Sprite").SetActive(isAuto);
            Find("Confirm/Auto/Off/Sprite").SetActive(!isAuto);
            Find<UILabel>("Confirm/Auto/On/Label").color = isAuto ? new Color32(48, 200, 255, 255) : new Color32(180, 180, 180, 255);
            Find<UILabel>("Confirm/Auto/Off/Label").color = isAuto ? new Color32(180, 180, 180, 255) : new Color32(48, 200, 255, 255);

            // Started by method name, so renaming GetConfirmMembers breaks this call at runtime
            // instead of at compile time; the other two tabs work the same way.
            StartCoroutine("GetConfirmMembers");
        }

        private void DrawPositionTab()
        {
            StartCoroutine("GetPositionMembers");
        }

        private void DrawExpulsionTab()
        {
            StartCoroutine("GetExpulsionMembers");
        }

        #region Internal Network Functions

        /// <summary>
        /// Requests the whole member list again, stores it in CommonData and shows its join requests.
        /// A code above zero counts as success; anything else shows the server's message.
        /// </summary>
        private IEnumerator GetConfirmMembers()
        {
            Loading = true;

            try
            {
                // Each fetch requests the whole member list, whichever tab needs it.
                using (HttpRequest api = HttpApi.Request("GET", "/getClanMemberList"))
                {
                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        // Rethrowing inside the try still runs the finally block, so Loading is
                        // cleared even when the request fails.
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        // A null result ends the coroutine with no message; the finally block
                        // still clears Loading.
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    if (json.GetInt("code") > 0)
                    {

                        // Replaces the shared CommonData copy; this popup's clanMemberList field
                        // and myPosition are not updated.
                        CommonData.user.clan.clanMemberList = HRBall.Http.ClanUtility.ConvertClanMemberListFromJson(json, "data", null);

                        Find<DataHolder>("Confirm/List/Scroll/Data").Data = CommonData.user.clan.clanMemberList.requestJoinUsers;
                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Same flow as GetConfirmMembers, but binds joinedUsers to the Position list.
        /// </summary>
        private IEnumerator GetPositionMembers()
        {
            Loading = true;

            try
            {
                using (HttpRequest api = HttpApi.Request("GET", "/getClanMemberList"))
                {
                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    if (json.GetInt("code") > 0)
                    {
                        CommonData.user.clan.clanMemberList = HRBall.Http.ClanUtility.ConvertClanMemberListFromJson(json, "data", null);

                        Find<DataHolder>("Position/List/Scroll/Data").Data = CommonData.user.clan.clanMemberList.joinedUsers;
                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Same flow again, binding joinedUsers to the Expulsion list.
        /// </summary>
        private IEnumerator GetExpulsionMembers()
        {
            Loading = true;

            try
            {
                using (HttpRequest api = HttpApi.Request("GET", "/getClanMemberList"))
                {
                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    if (json.GetInt("code") > 0)
                    {
                        CommonData.user.clan.clanMemberList = HRBall.Http.ClanUtility.ConvertClanMemberListFromJson(json, "data", null);

                        Find<DataHolder>("Expulsion/List/Scroll/Data").Data = CommonData.user.clan.clanMemberList.joinedUsers;
                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Sends the flag OnClickAuto already applied locally, so success has nothing left to
        /// update and failure only shows the server's message.
        /// </summary>
        private IEnumerator PostClanAutoJoin(bool isAuto)
        {
            Loading = true;

            try
            {
                using (HttpRequest api = HttpApi.Request("POST", "/setClanAutoJoin"))
                {
                    api.AddParam("isAuto", isAuto);

                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    if (json.GetInt("code") > 0)
                    {


                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Id is the RequestedJoinUser id; isAccept tells the server whether this request is
        /// accepted or refused.
        /// </summary>
        private IEnumerator PostClanJoinAccept(long Id, bool isAccept)
        {
            Loading = true;

            try
            {
                using (HttpRequest api = HttpApi.Request("POST", "/saveClanJoinAccept"))
                {
                    api.AddParam("targetUserId", Id);
                    api.AddParam("isAccepted", isAccept);

                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    if (json.GetInt("code") > 0)
                    {
                        // Redraws the Confirm tab, which fetches the list from the server again.
                        DrawConfirmTab();
                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Sends the new position after OnClickPositionBtn has already stored it on the member
        /// object.
        /// </summary>
        private IEnumerator PostClanJoinAppoint(long targetUserId, ClanPosition newPosition)
        {
            Loading = true;

            try
            {
                using (HttpRequest api = HttpApi.Request("POST", "/saveClanJoinAppoint"))
                {
                    api.AddParam("targetUserId", targetUserId);
                    // Sent as the enum member name, e.g. ClanPosition.SUB_MASTER becomes
                    // "SUB_MASTER".
                    api.AddParam("newPosition", newPosition.ToString());

                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    // Success refreshes nothing; failure only shows the server message.
                    if (json.GetInt("code") > 0)
                    {

                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// memberId is the ClanMember's userId, sent with a DELETE request.
        /// </summary>
        private IEnumerator DeleteClanMember(long memberId)
        {
            Loading = true;

            try
            {
                using (HttpRequest api = HttpApi.Request("DELETE", "/deleteClanJoin"))
                {
                    api.AddParam("memberId", memberId);

                    yield return api.Send();

                    if (api.Exception != null)
                    {
                        throw api.Exception;
                    }

                    if (api.result == null)
                    {
                        yield break;
                    }
                    JObjectWrapper json = api.result;

                    if (json.GetInt("code") > 0)
                    {
                        // Redraws the Expulsion tab, which fetches the member list from the server
                        // again.
                        DrawExpulsionTab();
                    }
                    else
                    {
                        UIManager.Instance.Popup<MessagePopup>().Open(json.GetString("msg"));
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        #endregion
    }
}
