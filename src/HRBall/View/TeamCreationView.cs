/*
 * Runs a five-step team creation wizard: pick a team origin, view its main player card, browse the
 * starting batters and pitchers, enter a team name, then confirm in a popup. The 1-based pageIndex
 * drives everything. Next and Prev change it, and UpdateStepPage slides the Steps container, sets
 * up that page and refreshes the buttons and titles. Choices made on earlier pages (selectedTeam,
 * originalTeam, the player lists filled on step 3, teamName) are read later by the coroutines that
 * post to the server. On success those coroutines load another scene. On an error they show a
 * popup whose close handler advances the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Data;
using Valvador;
using Valvador.Resource;
using HRBall.Popup;
using HRBall.Common;

namespace HRBall.View
{
	public class TeamCreationView : UIView
	{

		public GameObject cityObj;
		/// <summary>
		/// Team picked on step 1. It is sent as its integer id by the team-create, tutorial-skip
		/// and tutorial-team-create6 requests and drawn as the logo in the step 5 popup.
		/// </summary>
		private TeamOrigin originalTeam;
		/// <summary>
		/// Only OnSubmitInput makes this non-empty, and entering step 4 clears it again;
		/// CheckFinishedPlayerData enables Next only when it is not empty.
		/// </summary>
		private string teamName = string.Empty;
		private TeamCreationData teamCreationData;

		// Helper
		private Transform batterScrollTrs;
		private Transform pitcherScrollTrs;
		/// <summary>
		/// Step1..Step5 transforms, indexed by pageIndex-1; filled in OnFirstShow, so
		/// UpdateStepPage relies on that having run first.
		/// </summary>
		private List<Transform> stepTrans = new List<Transform>();
		private List<TeamOrigin> teamList = new List<TeamOrigin>();
		/// <summary>
		/// One flag per step, cleared in Show. UpdateStepPage sets the flag after a visit, so each
		/// step's tutorial opens at most once per Show call.
		/// </summary>
		private List<bool> tutorialShow = new List<bool>(5){false,false,false,false,false};
		private int pageIndex = 1;

		/// <summary>
		/// Grid cell the user tapped; its Data holds a TeamOrigin. Steps 2 and 3 cast it, and Next
		/// stays disabled on step 1 until a logo sets it.
		/// </summary>
		private DataHolder selectedTeam;

		// Tutorial
		private TutorialPopup tutorial;

		/// <summary>
		/// Create and name-confirm run as coroutines because they yield on an HTTP request; the
		/// step 5 Cancel and Close buttons go back one page, just like Prev.
		/// </summary>
		protected override void OnAwakeLayer ()
		{
			base.OnAwakeLayer ();
			
			EventDelegate.Add (Find<UIButton>("Button/NextBtn").onClick , OnClickNextBtn);
			EventDelegate.Add (Find<UIButton>("Button/PrevBtn").onClick , OnClickPrevBtn);
			EventDelegate.Add (Find<UIButton>("Steps/Step5/Popup/CancelBtn").onClick , OnClickPrevBtn);
			EventDelegate.Add (Find<UIButton>("Steps/Step5/Popup/CloseBtn").onClick , OnClickPrevBtn);
			EventDelegate.Add (Find<UIButton>("Steps/Step5/Popup/SuccessBtn").onClick , () => {
				StartCoroutine("OnClickCreate");
			});
			EventDelegate.Add (Find<UIButton>("Steps/Step4/ConfirmBtn").onClick , () => {
				StartCoroutine("OnClickTeamNameConfirmBtn");
			});

			EventDelegate.Add (Find<UIButton>("Button/PassBtn").onClick , ToturialSkipBtn);

			this.Find ("Button/PassBtn").SetActive (true);

			// The final visibility of the skip button comes from this branch: shown for the DEV
			// and ALPHA build phases, hidden for any other phase.
			if(BuildPhaseSetting.Instance.phase == "DEV"){
				this.Find ("Button/PassBtn").SetActive (true);
			}else if(BuildPhaseSetting.Instance.phase == "ALPHA"){
				this.Find ("Button/PassBtn").SetActive (true);
			}else{
				this.Find ("Button/PassBtn").SetActive (false);
			}

			// Each typed character passes through UnicodeUtils.ValidateInput before it reaches the
			// name field.
			this.Find<UIInput>("Steps/Step4/Name").onValidate = UnicodeUtils.ValidateInput;
		}

		private void ToturialSkipBtn(){
			StartCoroutine("TutorialSkip");
		}

		/// <summary>
		/// Posts tutorial-skip with the team origin and two player ids read back from the grid
		/// lists that SetAllPlayer builds on step 3 (batter index 0, pitcher index 4).
		/// </summary>
		IEnumerator TutorialSkip(){
			try{
				using(HttpRequest r = HttpApi.Request ("POST", "/tutorial-skip"))
				{
					r.AddData ("userToken",CommonData.secretKey);
					r.AddData ("userId",CommonData.user.userId.ToString());
					r.AddData ("langIso",System.Globalization.CultureInfo.CurrentCulture.Name);
					r.AddData ("teamOriginId",((int)originalTeam).ToString());
					r.AddData ("batterOriginId",((string)(this.Find<DataHolder>("Steps/Step3/BatterScroll/BatterGrid/Data").Data as List<PlayerOrigin>)[0].playerOriginId.ToString()));
					r.AddData ("pitcherOriginId",((string)(this.Find<DataHolder>("Steps/Step3/PitcherScroll/PitcherGrid/Data").Data as List<PlayerOrigin>)[4].playerOriginId.ToString()));	//투수 중 하나만 넣기

					// Yielding the request suspends the coroutine until the request finishes; on
					// an exception it just exits, and the finally block clears Loading.
					yield return r;

					if(r.Exception != null)
					{				
						yield break;
					}

					if(r.IsSucceeded)
					{
						DataSource.Instance.HttpGet(true, "/user", "/team");

						string user = r.ResponseText;
						Debug.Log(user);
						DataSource.Instance.HttpGet(false, "/user", "/team");

						teamList = new List<TeamOrigin>();

						DataSource.Instance.HttpGet(false, "/user", "/team", "/players");

						base.Loading = false;

						// The popup's close handler refreshes the user, team and player data again
						// before switching to LobbyScene.
						UIManager.Instance.Popup<Popup.SimplePopup>().Open (Localization.Get("common_str_notice_tutorial_complete_message")).OnClose = (b)=>{
							DataSource.Instance.HttpGet(false, "/user", "/team", "/players");
							DataSource.Instance.HttpGet(false, "/user", "/team", "/players");
							UIManager.Instance.LoadLevel("LobbyScene");
						};

					}else if(r.IsError)
					{
						Debug.LogWarning(r.Error.Message);
						HRBallUIManager.OpenHttpErrorMessage(r);

						base.Loading = false;
					}
				}
			}
			finally{base.Loading = false;}

		}

		/// <summary>
		/// Step index 2 is Step3, which holds both scroll views. The sound handlers added here run
		/// alongside the click handlers registered in OnAwakeLayer.
		/// </summary>
		protected override void OnFirstShow ()
		{
			for(int i=0; i<5; ++i) stepTrans.Add( transform.Find("Steps/Step"+(i+1)) );
			batterScrollTrs = stepTrans[2].Find("BatterScroll");
			pitcherScrollTrs = stepTrans[2].Find("PitcherScroll");

			Find<DataGridPanel>("Steps/Step1/Grid").RenderItem = OnDrawGridTeam;
			Find<DataGridPanel>("Steps/Step1/Grid").AddChildEventListener (new Valvador.Data.DataEvents (){ OnClick=OnClickTeamLogo});

			EventDelegate.Add (Find<UIButton>("Button/NextBtn").onClick, () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_02"); } );
			EventDelegate.Add (Find<UIButton>("Button/PrevBtn").onClick, () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_02"); } );
			EventDelegate.Add (Find<UIButton>("Steps/Step5/Popup/SuccessBtn").onClick, () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("TC_CONFIRM_BTN"); } );
			EventDelegate.Add (Find<UIButton>("Steps/Step5/Popup/CancelBtn").onClick, () => { SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_CANCEL_BTN"); } );

			InitTeamList();
			Find<UITexture>("TeamCreationViewBg").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("background","com_bg_007");
		}

		protected override void OnShow ()
		{
			UpdateStepPage();
		}

		public void Show(TeamCreationData data, int pageIndex=1)
		{
			// Stores the start page and data and clears every tutorial flag before ShowLayer, so
			// the tutorials can play again on each call.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(base.BgmKey);
			this.pageIndex = pageIndex;
			this.teamCreationData = data;

			for(int i=0; i<tutorialShow.Count; ++i) tutorialShow[i] = false;

			base.ShowLayer();
		}

		/// <summary>
		/// Collects every TeamOrigin enum value; the list ends sorted ascending by GetSortOrder and
		/// becomes the step 1 grid data.
		/// </summary>
		private void InitTeamList()
		{
			teamList.Clear();
			foreach(TeamOrigin t in System.Enum.GetValues(typeof(TeamOrigin)))
			{
				teamList.Add(t);
				teamList.Sort((TeamOrigin x, TeamOrigin y)=>{return x.GetSortOrder().CompareTo(y.GetSortOrder());});
			}
		}

		/// <summary>
		/// Each cell starts with its highlight effect off; OnClickTeamLogo turns the frame and
		/// effect on for the cell the user selects.
		/// </summary>
		private void OnDrawGridTeam(GameObject go, object value)
		{
			Valvador.UI.UIUtils.Find<EffectManager>(go, "Bg").Set(false);
			go.GetComponent<UISprite>().LargeTeamLogo((TeamOrigin)value);
		}

		/// <summary>
		/// Moves the Steps container to x = -(pageIndex-1)*800 starting from wherever it currently
		/// is, e.g. page 3 tweens to -1600.
		/// </summary>
		private void UpdateStepPage()
		{

			GameObject go = Find("Steps");
			if (go != null)
			{
				var tweener = go.GetComponent<TweenPosition>();
				if (tweener != null)
				{
					tweener.from = go.transform.localPosition;
					tweener.to = new Vector3((-(pageIndex-1)*800), 0, 0);
					tweener.ResetToBeginning();
					tweener.PlayForward();
				}
			}

			tutorial = UIManager.Instance.Popup<TutorialPopup>();

			switch(pageIndex)

			{
				// 팀 선택
				case 1:

					// Coming back to step 1 clears the selection, so Next stays disabled until a
					// logo is tapped again.
					DeselectTeam();
					Find<DataHolder>("Steps/Step1/Grid").Data = teamList;

						if(tutorialShow[pageIndex-1] == false)
						{
							tutorial.Open();
							tutorial.AddMent("navi_08" ,"tutorial_scenario_teamSelect01", false);							
							tutorial.AddMent("navi_02","tutorial_scenario_teamSelect01_1", false);
							tutorial.AddMent("navi_03","tutorial_scenario_teamSelect02", false);
							tutorial.AddEnd();
						}
					
					break;

				// 메인 선수 리뷰
				case 2:
					// Shows the main player whose teamOrigin matches the selected team.
					TextureStyles.LargePlayerCard(Find<UITexture>("Steps/Step2/BigCard"),teamCreationData.mainPlayers.Find(p=>p.teamOrigin == (TeamOrigin)selectedTeam.Data));
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CARD_POP_BIG");
						if(tutorialShow[pageIndex-1] == false)
						{
							// The blur stays up until OnClickMainPlayerSkip hides it and queues
							// the tutorial lines.
							Find ("Steps/Step2/Blur").SetActive(true);
						}
					break;

				// 그 외 선수 리뷰
				case 3:
					SetAllPlayer();
					ShowPlayer(batterShow:true);

						if(tutorialShow[pageIndex-1] == false)
						{
							tutorial.Open();
							tutorial.AddMent("navi_03" ,"tutorial_scenario_teamSelect05", false);
							tutorial.AddTouch(Find<BoxCollider>("Steps/Step3/TapPitcher"));
							tutorial.AddLongPress(Find<BoxCollider>("Steps/Step3/PitcherScroll/PitcherGrid/Data/PlayerSmallCard-0"));
						}

					break;

				// 팀 이름 설정
				case 4:
					SetDeafultTeamSelect();

						if(tutorialShow[pageIndex-1] == false)
						{
							tutorial.Open();
							tutorial.AddMent("navi_03" ,"tutorial_scenario_teamSelect08", false);
							tutorial.AddEnd();
						}
					
					break;

				// 팀 생성 확인
				case 5:
					SetCreateTeamPopup();
					break;
			}

			// Set after the switch so a step's own tutorial check sees whether this is the first
			// visit.
			tutorialShow[pageIndex-1] = true;

			if (stepTrans[pageIndex-1] != null)
				stepTrans[pageIndex-1].gameObject.SetActive(true);

			// Step 5 hides the bottom buttons and uses the popup's own buttons; UpdateTopTitle
			// handles only four titles, so it runs only for pages 1 to 4.
			if (pageIndex>4)
			{
				Find("Button").SetActive(false);
			}
			else
			{
				UpdateBottomButton();
				UpdateTopTitle();
			}
		}

		/// <summary>
		/// Waits five seconds, then queues on the current tutorial popup the same lines and end
		/// marker that OnClickMainPlayerSkip adds.
		/// </summary>
		IEnumerator DelayTutorial2(){
			yield return new WaitForSeconds(5f);

			tutorial.AddMent("navi_03","tutorial_scenario_teamSelect03", false);
			tutorial.AddMent("navi_02","tutorial_scenario_teamSelect03_1", false);
			tutorial.AddMent("navi_02","tutorial_scenario_teamSelect04", false);
			tutorial.AddEnd();
		}
		
		/// <summary>
		/// Resets all four step titles to the off sprite and dark colour, then highlights the one
		/// for pageIndex.
		/// </summary>
		private void UpdateTopTitle()
		{
			for(int i=0; i<4; ++i)
			{
				Find<UILabel>("StepTitle/Title{0}/Title", i+1).color = new Color32(0,92,135,255);
				Find<UILabel>("StepTitle/Title{0}/Step", i+1).color = new Color32(0,92,135,255);
				Find<UISprite>("StepTitle/Title{0}", i+1).spriteName = "step_off";
			}

			Find<UISprite>("StepTitle/Title{0}", pageIndex.ToString()).spriteName = "step_on";
			Find<UILabel>("StepTitle/Title{0}/Title", pageIndex).color = new Color32(0,255,255,255);
			Find<UILabel>("StepTitle/Title{0}/Step", pageIndex).color = new Color32(0,255,255,255);
		}

		/// <summary>
		/// Prev is hidden on page 1, so the buttons cannot push pageIndex below 1.
		/// </summary>
		private void UpdateBottomButton()
		{
			Find("Button").SetActive(true);

			if (pageIndex == 1)
				Find("Button/PrevBtn").SetActive(false);
			else
				Find("Button/PrevBtn").SetActive(true);

		}

		/// <summary>
		/// Restores the previous cell's off frame and effect, if there is one, and disables Next.
		/// </summary>
		private void DeselectTeam()
		{
			if (selectedTeam != null)
			{
				Valvador.UI.UIUtils.Find<UISprite>(selectedTeam.gameObject, "Bg").spriteName = "com_frame_A_off";
				Valvador.UI.UIUtils.Find<EffectManager>(selectedTeam.gameObject, "Bg").Set(false);
				selectedTeam = null;
			}
			SetNextButton(false);
		}

		/// <summary>
		/// Shows exactly one of the two scroll views and enables Next. The tab styling is always
		/// reset to the batter tab here, and OnClickPlayerTap restyles it afterwards.
		/// </summary>
		private void ShowPlayer(bool batterShow)
		{
			EnableTap(Find<UISprite>("Steps/Step3/TapBatter"));
			DisableTap(Find<UISprite>("Steps/Step3/TapPitcher"));

			batterScrollTrs.gameObject.SetActive(batterShow);
			pitcherScrollTrs.gameObject.SetActive(!batterShow);
			SetNextButton(true);
		}

		/// <summary>
		/// The pitcher list starts with the selected team's main player, followed by
		/// teamCreationData.pitchers. Both lists are mapped to PlayerOrigin through
		/// CommonData.FindPlayerOrigin, which is the type the create and skip requests cast the
		/// grid data back to.
		/// </summary>
		private void SetAllPlayer()
		{

			var b1 = Find<DataHolder>("Steps/Step3/BatterScroll/BatterGrid/Data");
			var b2 = Find<DataHolder>("Steps/Step3/PitcherScroll/PitcherGrid/Data");

			List<InitialPlayer> batters = teamCreationData.batters;
			List<InitialPlayer> pitchers = new List<InitialPlayer>();
			pitchers.Add(teamCreationData.mainPlayers.Find(p=>p.teamOrigin == (TeamOrigin)selectedTeam.Data));
			pitchers.AddRange(teamCreationData.pitchers);

			b1.Data = batters.ConvertAll(p=>CommonData.FindPlayerOrigin(p.playerOriginId));
			b2.Data = pitchers.ConvertAll(p=>CommonData.FindPlayerOrigin(p.playerOriginId));

			SetNextButton(true);
		}

		/// <summary>
		/// Puts back the default placeholder key, empties the input and teamName, and disables
		/// Next.
		/// </summary>
		private void SetDeafultTeamSelect()
		{
			Find<UILocalize>("Steps/Step4/Name/Label").key = "teamCreate_teamName_default";
			Find<UIInput>("Steps/Step4/Name").value = string.Empty;
			teamName = string.Empty;

			SetNextButton(false);
		}

		/// <summary>
		/// Fills the confirmation popup with the chosen logo and the entered name.
		/// </summary>
		private void SetCreateTeamPopup()
		{
			Find<UISprite>("Steps/Step5/Popup/Logo").LargeTeamLogo(originalTeam);
			Find<UILabel>("Steps/Step5/Popup/PlayerName").text = teamName;

		}

		private void CheckFinishedPlayerData()
		{
			if (teamName != string.Empty)
				SetNextButton(true);
		}

		private void OnClickMainPlayerSkip(GameObject sender)
		{
			Find ("Steps/Step2/Blur").SetActive(false);
			tutorial.Open();
			tutorial.AddMent("navi_03" ,"tutorial_scenario_teamSelect03", false);
			tutorial.AddMent("navi_02","tutorial_scenario_teamSelect03_1", false);
			tutorial.AddMent("navi_02","tutorial_scenario_teamSelect04", false);
			tutorial.AddEnd();

		}

		private void OnClickNextBtn()
		{
			pageIndex++;
			UpdateStepPage();
		}

		private void OnClickPrevBtn()
		{
			pageIndex--;
			UpdateStepPage();
		}

		/// <summary>
		/// Clears the old selection before marking the new cell, so only one frame is shown as on.
		/// The cell's Data is converted to TeamOrigin through int.
		/// </summary>
		private void OnClickTeamLogo(Valvador.Data.DataEventSource source)
		{
			DeselectTeam();

			selectedTeam = source as Valvador.Data.DataHolder;
			originalTeam = (TeamOrigin)(int)(source as Valvador.Data.DataHolder).Data;
			Valvador.UI.UIUtils.Find<UISprite>(selectedTeam.gameObject, "Bg").spriteName = "com_frame_A_on";
			Valvador.UI.UIUtils.Find<EffectManager>(selectedTeam.gameObject, "Bg").Set(true);

			SetNextButton(true);
		}

		/// <summary>
		/// A sender named exactly "TapBatter" shows batters; any other sender shows pitchers.
		/// </summary>
		public void OnClickPlayerTap(GameObject sender)
		{
			bool isBatterTap = sender.name=="TapBatter" ? true : false;
			ShowPlayer(isBatterTap);

			if (isBatterTap)
			{
				EnableTap(Find<UISprite>("Steps/Step3/TapBatter"));
				DisableTap(Find<UISprite>("Steps/Step3/TapPitcher"));
			}
			else
			{
				EnableTap(Find<UISprite>("Steps/Step3/TapPitcher"));
				DisableTap(Find<UISprite>("Steps/Step3/TapBatter"));
			}
		}

		/// <summary>
		/// Sends the name as shown in the input label, not the teamName field. Success loads
		/// TeamCreationTendencyScene; on error, closing the popup disables Next and moves forward
		/// one page.
		/// </summary>
		IEnumerator OnClickTeamNameConfirmBtn()
		{
			try{
				using(HttpRequest request = HttpApi.Request ("POST", "/team-create"))
				{
					request.AddData("userToken",CommonData.secretKey);
					request.AddData ("userId", CommonData.user.userId.ToString());
					request.AddData ("teamOriginId", ((int)originalTeam).ToString());
					request.AddData ("teamName", this.Find<UILabel>("Steps/Step4/Name/Label").text);

					yield return request;
					
					if(request.Exception == null)
					{
						if(request.IsSucceeded){

							UIManager.Instance.LoadLevel("TeamCreationTendencyScene");

						}else if(request.IsError){
							
							Debug.LogWarning(request.Error.Message);
							HRBallUIManager.OpenHttpErrorMessage(request).OnClose = (v)=>{ this.SetNextButton(false); this.OnClickNextBtn(); };
							
							base.Loading = false;
						}
					}
				}
			}
			finally{
				base.Loading = false;
			}

		}

		/// <summary>
		/// On page 4 the Next button is hidden whatever isEnable is, because the name is sent
		/// through the Confirm button instead; the enabled and effect state is still applied.
		/// </summary>
		private void SetNextButton(bool isEnable)
		{
			Find<UIButton>("Button/NextBtn").isEnabled = isEnable;
			Find<UILabel>("Button/NextBtn/Label").ButtonGrayed3(isEnable);
			Find<EffectManager>("Button/NextBtn").Set(isEnable);
			Find("Button/NextBtn").SetActive(pageIndex != 4);
		}

		/// <summary>
		/// Copies the label text into teamName; this is the only place teamName gets a value other
		/// than empty.
		/// </summary>
		public void OnSubmitInput()
		{
			teamName = Find<UILabel>("Steps/Step4/Name/Label").text;
		}


		/// <summary>
		/// Final create request. tendencyInitialId is fixed at "1", selectedFlow repeats the team
		/// origin id, and the pitcher at index 0 is the team's main player because of the order
		/// SetAllPlayer uses.
		/// </summary>
		IEnumerator OnClickCreate()
		{
			try
			{
				using(HttpRequest r = HttpApi.Request ("POST", "/tutorial-team-create6"))
				{
					r.AddData ("userToken",CommonData.secretKey);
					r.AddData ("userId",CommonData.user.userId.ToString());
					r.AddData ("teamOriginId",((int)originalTeam).ToString());
					r.AddData ("teamName",teamName);
					r.AddData ("tendencyInitialId","1");
					r.AddData ("selectedFlow",((int)originalTeam).ToString());
					string b = ((string)(this.Find<DataHolder>("Steps/Step3/BatterScroll/BatterGrid/Data").Data as List<PlayerOrigin>)[0].playerOriginId.ToString());
					r.AddData ("batterPlayerOriginId",b);
					string p = ((string)(this.Find<DataHolder>("Steps/Step3/PitcherScroll/PitcherGrid/Data").Data as List<PlayerOrigin>)[0].playerOriginId.ToString());
					r.AddData ("pitcherPlayerOriginId",p);

					yield return r;

					if(r.Exception != null)
					{				
						Debug.LogWarning(r.Exception);
						yield break;
					}

					if(r.IsSucceeded)
					{ 
						string user = r.ResponseText; 
						DataSource.Instance.HttpGet(false, "/user", "/team");
						DataSource.Instance.HttpGet(false, "/user", "/team", "/players");
						// On success the user, team and player data are refreshed, then
						// TutorialBattleScene is loaded.
						Valvador.UI.UIManager.Instance.LoadLevel ("TutorialBattleScene");
						base.Loading = false;
					}else if(r.IsError){
						Debug.LogWarning("TutorialTeamCreate6 Fail");
						// Same error handling as the name confirmation: closing the popup disables
						// Next and moves the wizard forward one page.
						HRBallUIManager.OpenHttpErrorMessage(r).OnClose = (v)=>{ this.SetNextButton(false); this.OnClickNextBtn(); };
						base.Loading = false;
					}
				}
			}
			finally
			{
				base.Loading = false;
			}
			
		}

		/// <summary>
		/// Loads LoadingScene with a LeagueGameData whose viewName names the in-game tutorial view.
		/// </summary>
		private void MoveIngameTutorial()
		{
			LeagueGameData leagueGameData = new LeagueGameData();
			leagueGameData.viewName = "GameTacticsPlayView_Tutorial";
			UIManager.Instance.LoadLevel("LoadingScene", leagueGameData);
		}

		/// <summary>
		/// Selected tab style: on sprite, white label without gradient, cyan outline.
		/// </summary>
		private void EnableTap(UISprite tap)
		{
			tap.spriteName = "tap_C_on";
			tap.transform.Find("Label").GetComponent<UILabel>().applyGradient = false;
			tap.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
			tap.transform.Find("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
			tap.transform.Find("Label").GetComponent<UILabel>().effectColor = new Color32(28,200,255,255);
		}

		/// <summary>
		/// Unselected tab style: empty sprite, blue gradient label, black shadow.
		/// </summary>
		private void DisableTap(UISprite tap)
		{
			tap.spriteName = "tap_null";

			tap.transform.Find("Label").GetComponent<UILabel>().applyGradient = true;
			tap.transform.Find("Label").GetComponent<UILabel>().gradientTop = new Color32(48, 200, 255, 255);
			tap.transform.Find("Label").GetComponent<UILabel>().gradientBottom = new Color32(0, 176, 255, 255);
			tap.transform.Find("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
			tap.transform.Find("Label").GetComponent<UILabel>().effectColor = Color.black;
		}

		/// <summary>
		/// Back on page 1 does nothing; on later pages it acts like Prev.
		/// </summary>
		internal override void OnEscapePressed()
		{
			if (pageIndex > 1)
				OnClickPrevBtn();
		}

	}
}
