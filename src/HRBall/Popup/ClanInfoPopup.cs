/*
 * Shows one clan's details and lets the player apply to join it or withdraw a pending application.
 * Open stores the clan being viewed and the clan the player has already applied to, and OnShow
 * uses both to choose between the Applying and None panels. Join goes through a ClanApplyPopup
 * whose OK starts a coroutine that posts clan-join, while cancel posts clan-join-cancel directly.
 * A successful post ends this popup through OnResult, handing back the clan on a join and null on
 * a cancel; a failed post leaves it open.
 */
using System;
using System.Collections;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class ClanInfoPopup : NGUIPopup
    {
        // Arguments
        private HRBall.DataModel.ClanSummary clanSummary;
        /// <summary>
        /// Clan the player already has a pending application to, or null; it may differ from
        /// clanSummary.
        /// </summary>
        private HRBall.DataModel.ClanSummary reqeustToJoinClanSummary;

        /// <summary>
        /// Open 
        /// </summary>
        /// <returns>
        /// OK : Join, Join Cancel. CLOSE : Exit
        /// </returns>
        public PopupState<HRBall.DataModel.ClanSummary> Open(HRBall.DataModel.ClanSummary clanSummary, HRBall.DataModel.ClanSummary reqeustToJoinClanSummary)
        {
           // Both fields must be set before ShowPopup, since OnShow reads them to draw the panels.
           this.clanSummary = clanSummary;
           this.reqeustToJoinClanSummary = reqeustToJoinClanSummary;
           return ShowPopup<HRBall.DataModel.ClanSummary>();
        }

        protected override void OnFirstShow()
        {
            // Handlers are added only once here; OnShow runs on every display and only redraws.
            EventDelegate.Add(Find<UIButton>("None/JoinBtn").onClick, OnClickJoinBtn);
            EventDelegate.Add(Find<UIButton>("Applying/JoinCancelBtn").onClick, OnClickJoinCancelBtn);
        }

        protected override void OnShow()
        {
            DrawCommonData();

            // The Applying panel appears only when the pending application is for this very clan,
            // matched by id.
            if (reqeustToJoinClanSummary != null && reqeustToJoinClanSummary.id == clanSummary.id)
            {
                DrawApplying();
            }
            else
            {
                DrawNone();
            }
        }

        protected override void OnResult(PopupResults result)
        {
            // Yes hands back the viewed clan and No hands back null; any other result leaves
            // ResultParam untouched before the base class finishes.
            if (result == PopupResults.Yes) // Join 가입
            {
                state.ResultParam = clanSummary;
            }
            if (result == PopupResults.No) // Join Cancel
            {
                state.ResultParam = null;
            }

            base.OnResult(result);
        }

        //
        // Core
        //

        private void OnClickJoinBtn()
        {
            ClanApplyPopup clanApplyPopup = UIManager.Instance.Popup<ClanApplyPopup>();
            PopupState popupState = clanApplyPopup.Open(clanSummary);
            popupState.OnOK = (p) =>
            {
                // 가입 신청
                StartCoroutine("PostClanJoin");
            };
        }

        private void OnClickJoinCancelBtn()
        {
            // 가입 신청 취소
            StartCoroutine("PostClanJoinCancel");
        }

        //
        // Common Data
        //
        private void DrawCommonData()
        {
            DateTime dTime;

            /*Unix Time to C# DateTime --> UTC(EPOCH) + 현지 시각 */
            DateTime dtUTC_EPOCH = new DateTime(1970, 1, 1);
            dTime = dtUTC_EPOCH.AddMilliseconds(clanSummary.createdDtm);
            // A fixed nine-hour offset is added to the UTC time rather than using the device's
            // time zone.
            dTime = dTime.AddHours(9);

            Find<UILabel>("Name").text = clanSummary.name;
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Logo"), clanSummary.preferedTeam);
            Find<UILabel>("MasterName").text = clanSummary.masterName; // 길드장
            Find<UILabel>("Date").text = String.Format("{0:yy/MM/dd}", dTime); // 길드생성일
            // NGUI color tags give the live count and the fixed /30 cap different colors.
            Find<UILabel>("Count").text = "[FFFFFFFF]" + clanSummary.memberCount + "[00C5FEFF]/30";
        }

        //
        // Applying
        //
        private void DrawApplying()
        {
            Find("Applying").SetActive(true);
            Find("None").SetActive(false);
        }


        //
        // None
        //
        private void DrawNone()
        {
            Find("None").SetActive(true);
            Find("Applying").SetActive(false);

            // Intros of 17 or more characters wrap by growing the label's height; shorter ones let
            // the label size itself to the text.
            if (clanSummary.introduce.Length >= 17)
            {
                Find<UILabel>("None/MessageLabel").overflowMethod = UILabel.Overflow.ResizeHeight;
            }
            else
            {
                Find<UILabel>("None/MessageLabel").overflowMethod = UILabel.Overflow.ResizeFreely;
            }

            Find<UILabel>("None/MessageLabel").text = clanSummary.introduce;

            // A non-null request reaches this point only when it is for another clan, so the join
            // button is disabled and its label recolored while any other application is pending.
            Find<UIButton>("None/JoinBtn").isEnabled = reqeustToJoinClanSummary == null;
            Find<UILabel>("None/JoinBtn/Label").color = reqeustToJoinClanSummary != null
                ? (Color)new Color32(180, 180, 180, 255)
                : (Color)new Color32(192, 240, 255, 255);
        }

        //
        // HttpRequest
        //
        private IEnumerator PostClanJoin()
        {
            try
            {
                using (HttpRequest request = new HttpRequest(HttpApi.ApiUrl + "/clan-join"))
                {
                    request.AddParam("clanId", clanSummary.id);

                    System.Action<bool> onFinish = (succeeded) =>
                    {
                        // On failure the popup stays open and returns no result.
                        if (!succeeded)
                        {
                            return;
                        }
                        // 가입 신청에 성공하면 Result : State.OK
                        OnResult(PopupResults.Yes);
                    };

                    yield return request.Send();
                    // Runs only after Send has finished, so IsSuccess reflects the completed
                    // request.
                    onFinish(request.IsSuccess);
                }
            }
            finally
            {
                // Loading is cleared whatever the outcome of the request.
                Loading = false;
            }
        }

        //
        // HttpRequest
        //
        private IEnumerator PostClanJoinCancel()
        {
            try
            {
                using (HttpRequest request = new HttpRequest(HttpApi.ApiUrl + "/clan-join-cancel"))
                {
                    request.AddParam("clanId", clanSummary.id);

                    System.Action<bool> onFinish = (succeeded) =>
                    {
                        // A failed cancel keeps the popup open with the Applying panel still
                        // shown.
                        if (!succeeded)
                        {
                            return;
                        }

                        // 가입 신청 취소 완료 시, Result : State.CANCLE
                        OnResult(PopupResults.No);
                    };

                    yield return request.Send();
                    onFinish(request.IsSuccess);
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
