/*
 * Footer layer whose buttons act on the current view, which must be a ClanView. SetButtons picks
 * the visible buttons from that view's clan data and the player's clan position. The management
 * and member buttons each start a coroutine that fetches the whole member list, saves the clan id
 * to PlayerPrefs and opens a popup. Closing either popup refreshes the clan home.
 */
using System.Collections;
using Valvador.Http;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.View;
using HRBall.Common;
using HRBall.Popup;
using Valvador.Data;

namespace HRBall.Layer
{
    public class ClanButtons : UILayer
    {
        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        //--Methodss
        public void SetStatusButton(bool isReqeustToJoinClan)
        {
            // The two buttons are set opposite to each other: when the flag is true, the status
            // button is enabled and the create button is disabled. Each button's Col child is
            // shown exactly when that button is disabled.
            Find("StatusButton/Col").SetActive(!isReqeustToJoinClan);
            Find<UIButton>("StatusButton").isEnabled = isReqeustToJoinClan;
			Find ("CreateButton/Col").SetActive (isReqeustToJoinClan);
			Find<UIButton>("CreateButton").isEnabled = !isReqeustToJoinClan;
        }

        public void SetButtons()
        {
            // Hide every child first, so only the buttons turned back on below stay visible.
            foreach (Transform child in this.transform)
            {
                child.gameObject.SetActive(false);
            }

			//클랜이 없을때
			if ((UIManager.Instance.CurrentView as ClanView).GetClanData == null)
			{
				Find("CreateButton").SetActive(true);
                Find("StatusButton").SetActive(true);
			}
			else
			{
                ClanPosition clanPosition = (UIManager.Instance.CurrentView as ClanView).GetClanData.clanPosition;

                // Only MASTER and SUB_MASTER get the management button, while every clan member
                // gets the member button.
                if (clanPosition == ClanPosition.MASTER || clanPosition == ClanPosition.SUB_MASTER)
                {
                    Find("ManagementButton").SetActive(true);
                }

                Find("MemberButton").SetActive(true);
			}
        }

        public void OnClickCreateButton()
        {
            (UIManager.Instance.CurrentView as ClanView).OnClickCreateClanBtn();
        }

        public void OnClickStatusButton()
        {
            (UIManager.Instance.CurrentView as ClanView).OnClickStatusClanBtn();
        }

        public void OnClickManagementButton()
        {
            // Started by method name, so StopCoroutine with the same string can stop it.
            StartCoroutine("GetManagementClanMembers");
        }

        public void OnClickMemberButton()
        {
            StartCoroutine("GetClanMembers");
        }

        IEnumerator GetManagementClanMembers()
        {
            using (HttpRequest request = HttpApi.Request("GET", "/clan/clan-members"))
            {
                // A clan id saved in PlayerPrefs by an earlier response wins, and the view's clan
                // id is only the fallback. The fallback argument is still evaluated, so
                // GetClanData must not be null here.
                request.AddParam("clan", PlayerPrefs.GetInt("clanId", (int)(UIManager.Instance.CurrentView as ClanView).GetClanData.id));
                request.Add("X-Auth-Token", PlayerPrefs.GetString("autoLoginToken"));
                request.Add("X-Auth-Id", PlayerPrefs.GetString("userId"));
                // A page size of 999 on page 1 asks for the members in one page.
                request.AddParam("pageSize", 999);
                request.AddParam("pageNum", 1);
                // Loading stays on while the request runs and is cleared after the request is
                // disposed.
                Loading = true;
                yield return request.Send();

                // A popup opens only for a finished request with status 200. Any other outcome
                // just clears Loading.
                if (request.State == HttpRequestStates.Done)
                {
                    if (request.StatusCode == 200)
                    {
                        var clanMemberList = request.ResponseJson<ClanMemberList>();
						// Save the server's clan id, so later member requests use it instead of
						// the view's value.
						PlayerPrefs.SetInt("clanId", (int)clanMemberList.clan.id);
                        // Closing the popup calls RefreshClanHome on the current ClanView.
                        UIManager.Instance.Popup<ClanManagementPopup>().Open(clanMemberList, clanMemberList.clan.autoJoinExecuted).OnClose = p => (UIManager.Instance.CurrentView as ClanView).RefreshClanHome();
                    }
                }
                else
                {
                }
            }

            Loading = false;
        }

        IEnumerator GetClanMembers()
        {
            using (HttpRequest request = HttpApi.Request("GET", "/clan/clan-members"))
            {
                // The same id rule as the management request applies: a saved clanId wins over the
                // view's clan id.
                request.AddParam("clan", PlayerPrefs.GetInt("clanId", (int)(UIManager.Instance.CurrentView as ClanView).GetClanData.id));
                request.Add("X-Auth-Token", PlayerPrefs.GetString("autoLoginToken"));
                request.Add("X-Auth-Id", PlayerPrefs.GetString("userId"));
                request.AddParam("pageSize", 999);
                request.AddParam("pageNum", 1);
                Loading = true;
                yield return request.Send();

                // Unlike the management request, a request that did not reach Done shows the
                // network error message. A finished request with a status other than 200 shows
                // nothing.
                if (request.State == HttpRequestStates.Done)
                {
                    if (request.StatusCode == 200)
                    {
                        var clanMemberList = request.ResponseJson<ClanMemberList>();
                        PlayerPrefs.SetInt("clanId", (int)clanMemberList.clan.id);
                        // Only the joined users list is passed to the member popup.
                        UIManager.Instance.Popup<ClanMemeberPopup>().Open(clanMemberList.joinedUsers).OnClose = p => (UIManager.Instance.CurrentView as ClanView).RefreshClanHome();
                    }
                }
                else
                {
                    HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("popup_error_network_message"));
                }
            }

            Loading = false;
        }
    }
}
