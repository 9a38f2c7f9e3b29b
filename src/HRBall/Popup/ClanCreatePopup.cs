/*
 * Collects a clan name, an introduction and a favorite team, then posts a clan creation request.
 * OnFirstShow sets up the logo grid, the input validation and the twelve-team list once, and
 * OnShow binds that list to the grid. A logo click marks it as the single selected team. The
 * create button checks the name and the selection, then starts the request coroutine. An OK result
 * returns the clan field to the caller.
 */
using HRBall.Common;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using HRBall.Http;
using Valvador.Http;
using Valvador;
using Valvador.Data;

namespace HRBall.Popup
{
	public class ClanCreatePopup : NGUIPopup
	{
		//Param
		public Clan clan = new Clan();
		
		/// <summary>
		/// Filled only in OnFirstShow, so it keeps one entry per team no matter how often the popup
		/// is shown.
		/// </summary>
		private List<TeamOrigin> teamList = new List<TeamOrigin>();
		
		private DataHolder selectedTeam;
		
		//Methods
		
		public PopupState<Clan> Open()
		{
			return this.ShowPopup<Clan>();
		}
		
		protected override void OnFirstShow ()
		{
			this.Find<DataGridPanel>("Team/Grid").RenderItem = (go, value) =>
			{
				// Each grid value is a boxed TeamOrigin, so it is unboxed through int before being
				// passed on as a TeamOrigin.
				SpriteStyles.LargeTeamLogo(go.GetComponent<UISprite>(), (TeamOrigin)(int)value);
			};
			
			this.Find<DataGridPanel>("Team/Grid").AddChildEventListener(new DataEvents()
			{
				OnClick = OnClickTeamLogo
			});
			
			EventDelegate.Add(this.Find<UIButton>("CreateBtn").onClick, this.OnClickCreateBtn);

           this.Find<UIInput>("Name/TextBox").onValidate = UnicodeUtils.ValidateInput;
           this.Find<UIInput>("Message/TextBox").onValidate = UnicodeUtils.ValidateInput;

           // Adds TeamOrigin 1 to 12; 0 is never added.
           for (int i = 0; i < 12; i++)
				this.teamList.Add((TeamOrigin)(i + 1));
		}
		
		protected override void OnShow ()
		{
			this.Find<DataHolder>("Team/Grid").Data = this.teamList;
		}
		
		protected override void OnResult (PopupResults result)
		{
			if (result == PopupResults.OK)
			{
				this.state.ResultParam = this.clan;
			}
			
			base.OnResult (result);
		}
		
		//Listener
		
		private void OnClickTeamLogo(DataEventSource source)
		{
			// Clears the previous highlight first, so at most one logo frame is shown as on.
			this.DeselectTeam ();
			this.selectedTeam = source as DataHolder;
			this.selectedTeam.gameObject.Find<UISprite> ("Bg").spriteName = "com_frame_A_on";
		}
		
		private void OnClickCreateBtn()
		{
			// Names shorter than two characters are rejected with a message, and nothing is sent.
			if (this.Find<UIInput>("Name/TextBox").value.Length < 2)
			{
				UIManager.Instance.Popup<MessagePopup>().Open (Localization.Get ("clan_denyPopup_text02"), false);
				return;
			}
			
			
			ClanCreationParam clanCreationParam = new ClanCreationParam ();
			
			clanCreationParam.clanName = this.Find<UIInput>("Name/TextBox").value;
			// Nothing is sent until a team has been chosen, because selectedTeam is null until a logo is
			// clicked.
			if (this.selectedTeam == null)
				return;
			// The holder's Data is the boxed team value set by the grid, unboxed the same way as
			// when drawing.
			clanCreationParam.preferedTeam = (TeamOrigin)(int)this.selectedTeam.Data;
			clanCreationParam.introduce = this.Find<UIInput>("Message/TextBox").value;
			
			this.StartCoroutine (PostClanCreate (clanCreationParam));
		}
		
		private void DeselectTeam()
		{
			if (this.selectedTeam != null)
			{
				this.selectedTeam.gameObject.Find<UISprite> ("Bg").spriteName = "com_frame_A_off";
				this.selectedTeam = null;
			}
		}
		
		//api
		
		private IEnumerator PostClanCreate(ClanCreationParam clanCreationParam)
		{
			try
			{
				using (HttpRequest request = HttpApi.ClanCreate())
				{
					request.Tag = clanCreationParam;
					request.AddParam (RequestKey.CLAN_CREATION_PARAM, clanCreationParam);

					yield return HttpApi.Send<HttpRequest>(request, null, HRBallUIManager.HandleHttpError);
				}
			}
			finally
			{
				// Loading is cleared in finally, so it is reset whether the send completes or
				// throws.
				this.Loading = false;
			}
		}
	}
}
