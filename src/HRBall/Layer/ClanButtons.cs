using System.Collections;
using Valvador.Http;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.View;
using HRBall.Common;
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
            Find("StatusButton/Col").SetActive(!isReqeustToJoinClan);
            Find<UIButton>("StatusButton").isEnabled = isReqeustToJoinClan;
			Find ("CreateButton/Col").SetActive (isReqeustToJoinClan);
			Find<UIButton>("CreateButton").isEnabled = !isReqeustToJoinClan;
        }

        /// <summary>
        /// Hides every child first so only the buttons chosen for the clan state stay visible.
        /// </summary>
        public void SetButtons()
        {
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

                // Only master and sub-master get the management button; every member gets the
                // member list.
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

        /// <summary>
        /// Management and member list load the same member data and differ only in which popup
        /// opens.
        /// </summary>
        public void OnClickManagementButton()
        {
            StartCoroutine("GetManagementClanMembers");
        }

        public void OnClickMemberButton()
        {
            StartCoroutine("GetClanMembers");
        }

        IEnumerator GetManagementClanMembers()
        {
            using (HttpRequest request = new HttpRequest(HttpApi.ApiUrl + "/clan/clan-members")
                .Param("clan", PlayerPrefs.GetInt("clanId", CommonData.user.getDefaultClanId))
				.Header("X-Auth-Token", PlayerPrefs.GetString("autoLoginToken"))
				.Header("X-Auth-Id", PlayerPrefs.GetString("userId"))
                .Param("pageSize", 999)
                .Param("pageNum", 1))
            {
                Loading = true;
                yield return request.Get();

                if (request.State == HttpRequest.RequestState.Finished)
                {
                    if (request.StatusCode == 200)
                    {
                        var clanMemberList = JsonNode.ParseJsonString<ClanMemberList>(request.Response.Text);
						// Stores the clan id returned by the server so later requests use it.
						PlayerPrefs.SetInt("clanId", (int)clanMemberList.clan.id);
                        UIManager.Instance.Popup<ClanManagementPopup>().Open(clanMemberList, p => (UIManager.Instance.CurrentView as ClanView).RefreshClanHome());
                    }
                }
                else
                {
                }
            }

            // Loading is cleared after the using block, on every path.
            Loading = false;
        }

        IEnumerator GetClanMembers()
        {
            using (HttpRequest request = new HttpRequest(HttpApi.ApiUrl + "/clan/clan-members")
                .Param("clan", PlayerPrefs.GetInt("clanId", CommonData.user.getDefaultClanId))
                .Header("X-Auth-Token", PlayerPrefs.GetString("autoLoginToken"))
                .Header("X-Auth-Id", PlayerPrefs.GetString("userId"))
                .Param("pageSize", 999)
                .Param("pageNum", 1))
            {
                Loading = true;
                yield return request.Get();

                if (request.State == HttpRequest.RequestState.Finished)
                {
                    if (request.StatusCode == 200)
                    {
                        var clanMemberList = JsonNode.ParseJsonString<ClanMemberList>(request.Response.Text);
                        PlayerPrefs.SetInt("clanId", (int)clanMemberList.clan.id);
                        UIManager.Instance.Popup<ClanMemberListPopup>().Open(clanMemberList, p => (UIManager.Instance.CurrentView as ClanView).RefreshClanHome());
                    }
                }
                else
                {
                    // Only a request that never finished gets the network error popup; a finished
                    // one with another status shows nothing.
                    HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("popup_error_network_message"));
                }
            }

            Loading = false;
        }
    }
}
