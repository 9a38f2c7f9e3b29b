/*
 * Runs the sign-in screen, whose buttons start the Login coroutine by name. Login asks for a toy
 * type, waits for an NPListener, then sends an encrypted ticket request and stores the decrypted
 * secret and endpoint it returns. It then fetches team data into the shared CommonData statics and
 * calls HRBallUIManager.OnLogin. Based on that data, it loads Intro or a tutorial scene, or shows
 * a popup. ContinueLogin repeats the team-data and routing half against /auth/team. Failures set
 * cbtError and clear the Loading flag before a warning MessagePopup is shown.
 */
using HRBall.Common;
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.UI;
using Valvador.NGUI;
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;
using HRBall.Popup;
using WELVIVIK;

namespace HRBall.View
{
    public class LoginView : UIView
    {
        /// <summary>
        /// NPSN, NPToken and memberCode are copied from the listener's toy data after a successful
        /// listen; NPToken goes into the auth ticket, and memberCode is sent only on DEV and DEV2
        /// builds.
        /// </summary>
        private string NPSN = string.Empty;
        private string NPToken = string.Empty;
        private string memberCode = string.Empty;
        private int loginType;
        /// <summary>
        /// Toy type picked in SelectToyPopup; 1 selects the "MX" toy name and the error popup path,
        /// and any other value selects "QA".
        /// </summary>
        private int selectType;
        /// <summary>
        /// Set when a login step fails; at the end of Login or ContinueLogin a true value shows the
        /// warning_message_text06 popup.
        /// </summary>
        private bool cbtError;
        private bool continueLogin;

        #region 상속 메서드
        public LoginView() { }

        protected override void OnAwakeLayer()
        {
            base.OnAwakeLayer();

            // DevLoginBtn opens LoginPopup, while CyletixLoginBtn and LoginBtn both go to
            // OnClickCyletixLoginBtn, so both start the same sign-in flow.
            EventDelegate.Add(Find<UIButton>("DevLoginBtn").onClick, new EventDelegate.Callback(this.OnClickLoginBtn));

            EventDelegate.Add(Find<UIButton>("CyletixLoginBtn").onClick, new EventDelegate.Callback(this.OnClickCyletixLoginBtn));
            EventDelegate.Add(Find<UIButton>("LoginBtn").onClick, new EventDelegate.Callback(this.OnClickCyletixLoginBtn));
            EventDelegate.Add(Find<UIButton>("LogoutBtn").onClick, new EventDelegate.Callback(this.OnClickLogoutBtn));
            EventDelegate.Add(Find<UIButton>("UnregisterBtn").onClick, new EventDelegate.Callback(this.OnClickUnregisterBtn));

            // Dev, logout and unregister buttons appear only when the build display text contains
            // "DEV"; the match is case-sensitive, and DEV2 text also matches.
            Find("DevLoginBtn").SetActive(BuildPhaseSetting.Instance.displayText.Contains("DEV"));

            Find("LogoutBtn").SetActive(BuildPhaseSetting.Instance.displayText.Contains("DEV"));
            Find("UnregisterBtn").SetActive(BuildPhaseSetting.Instance.displayText.Contains("DEV"));
        }

        protected override void OnFirstShow()
        {
            // The version label is set once, on first show, as "Ver " followed by the app version.
            NGUIUtils.Text(Find<UILabel>("Version"), "Ver {0}", BuildPhaseSetting.Instance.appVersion);
        }

        protected override void OnShow()
        {
            
        }
        #endregion

        #region 외부에서 접근 가능한 메서드
        /// <summary>
        /// Starts the view's background music and writes the build phase text into the BuildPhase
        /// label before showing the layer.
        /// </summary>
        public void Show()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(this.BgmKey);
            Find<UILabel>("BuildPhase").text = BuildPhaseSetting.Instance.displayText;
            ShowLayer();
        }
        #endregion

        #region 보이는 메서드
        void OnClickLoginBtn()
        {
            HRBallUIManager.Instance.Popup<LoginPopup>().Open();
        }

        /// <summary>
        /// The ShowedLoginInfo preference stores the strings "True"/"False", defaulting to "False".
        /// On the first run, LoginInfoPopup is shown and Login starts only when it closes. The flag
        /// is then saved, so later clicks start Login at once.
        /// </summary>
        public void OnClickCyletixLoginBtn()
        {
            if (PlayerPrefs.GetString("ShowedLoginInfo", "False") == "False")
            {
                PopupState popup = UIManager.Instance.Popup<LoginInfoPopup>().Open();

                popup.OnClose = (PopupState a) =>
                {
                    // StartCoroutine with a string needs the method name to match exactly, so
                    // renaming Login breaks this call and the ones in TestUnregister and
                    // TestLogout.
                    StartCoroutine("Login");
                    PlayerPrefs.SetString("ShowedLoginInfo", "True");
                };
            }
            else
            {
                StartCoroutine("Login");
            }
        }

        /// <summary>
        /// Signs in with the toy flow and routes to the next scene. The NPListener is disposed when
        /// the first using block ends, before team data is fetched. The listener and ticket
        /// failures leave through yield break, so they skip the trailing Loading and cbtError
        /// handling.
        /// </summary>
        IEnumerator Login()
        {
            string authTokenPath = "";

            using (NPListener npListener = new NPListener(NPListener.ListenerType.Login))
            {
                int errorCode = 0;
                // This local, not the field of the same name, is captured by the close handler and
                // polled by the loop below.
                bool continueLogin = false;
                PopupState<int> popup = UIManager.Instance.Popup<SelectToyPopup>().OpenToy();

                // A result of -1 leaves continueLogin false, so the loop keeps yielding and the
                // sign-in waits on the toy selection.
                popup.OnClose = delegate (PopupState p)
                {
                    if (popup.ResultParam != -1)
                    {
                        selectType = popup.ResultParam;
                        continueLogin = true;
                    }
                };

                while (continueLogin == false)
                    yield return null;

                // The same cache path is written with the server's authToken once team data
                // arrives.
                authTokenPath = Application.temporaryCachePath + "/authToken.txt";

                // The manager is activated with the chosen type and token path before the listener
                // is started, so the listen runs against the chosen toy type.
                NPTransManager.Instance.Activate(selectType, authTokenPath);

                npListener.listenerType = NPListener.ListenerType.Login;

                yield return npListener.StartListener();

                // On a listener error, type 1 shows an error popup and returns to "Intro". Any
                // other type sets cbtError and shows the warning popup of the end here, because
                // the yield break ends the coroutine before the end is reached.
                if (npListener.IsError == true)
                {
                    if (selectType == 1)
                        ShowToyError(() => UIManager.Instance.LoadLevel("Intro"), npListener.ErrorCode);
                    else
                    {
                        cbtError = true;
                        Loading = false;
                        UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("warning_message_text06"), true);
                    }
                    yield break;
                }

                // These copies are taken only after the error check, so they are never read from a
                // failed listen.
                NPSN = npListener.NPToyData.NPSN;
                NPToken = npListener.NPToyData.NPToken;
                memberCode = npListener.NPToyData.MemberCode;

                string toyName = "";

                if (selectType == 1)
                    toyName = "MX";
                else
                    toyName = "QA";

                string authVersion = NPTransManager.Instance.version;
                // The payload is built by plain concatenation, so with selectType 1 it reads
                // {"authVersion":"<version>","authType":"1","serviceRegion":"TR","toyKind":"1","toyName":"MX","toyToken":"<token>",
                // and the optional memberCode, gms and closing brace are appended below.
                string authData = "{"
                + "\"authVersion\":\"" + authVersion + "\""
                + "," + "\"authType\":\"1\""
                + "," + "\"serviceRegion\":\"TR\""
                + "," + "\"toyKind\":\"" + selectType + "\""
                + "," + "\"toyName\":\"" + toyName + "\""
                + "," + "\"toyToken\":\"" + NPToken + "\"";

                if (BuildPhaseSetting.Instance.isDEV || BuildPhaseSetting.Instance.isDEV2)
                    authData += "," + "\"memberCode\":\"" + memberCode + "\"";

                authData += "," + "\"gms\":\"" + BuildPhaseSetting.Instance.gmsCode + "\"";

                authData += "}";

                {
                    // Get AuthTicket
                    string authBodyStr = Cipher.EncryptWithEnvironmentKey("<AES_KEY>", // AES KEY
                        Cipher.CipherType.AESRijndael256Base64URL,
                        authData);

                    // The encrypted payload goes inside a JSON body tagged with type CYLETIX,
                    // posted to the server root with a JSON Accept header.
                    string body = "{\"type\":\"CYLETIX\", \"authBody\":\"" + authBodyStr + "\"}";
                    Debug.Log("[CommonHttpClient Login Reqeust]");

                    using (HttpRequest otpAuthReq = new HttpApiRequest("POST", new Uri(HttpApi.ServerUrl), body))
                    {
                        otpAuthReq.Add("Accept", "application/json");

                        yield return otpAuthReq.Send();

                        Debug.Log("[CommonHttpClient Login Response]");
                        // A failed ticket request ends the sign-in with the warning popup, as a
                        // listener error does, before any secret or endpoint is stored.
                        if (otpAuthReq.Error != null)
                        {
                            cbtError = true;
                            Loading = false;
                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("warning_message_text06"), true);
                            yield break;
                        }
                        // The response is read only after the error check, so its secret and
                        // endPoint fields are parsed from a successful reply.
                        JSONNode authRes = SimpleJSON.JSON.Parse(otpAuthReq.Text);

                        // Both timing texts are read into Ut.www, so each one must be copied into
                        // a local before the next load replaces it.
                        yield return Ut.WWWLoadStreaming("startTime.txt", true);

                        string startTime = Ut.www.text;

                        yield return Ut.WWWLoadStreaming(NPTransManager.Instance.startTimeFile, true);

                        string modTime = Ut.www.text;

                        // The secret is decrypted with a key joined from the MD5 of modTime
                        // followed by the MD5 of startTime, so swapping the two files or their
                        // order gives a different key. The async set, set-GMS and get calls run
                        // one after another, each awaited before the next.
                        yield return NPBinding.Game.SetNpAuthKeyDataAsync(Cipher.Decrypt(authRes["secret"], Cipher.CipherType.AESRijndael256Base64URL, modTime.ToMD5() + startTime.ToMD5()), 0, false);
                        yield return NPBinding.Game.SetGmsIdAsync(BuildPhaseSetting.Instance.gmsCode);

                        yield return NPBinding.Game.GetNpAuthKeyDataAsync();

                        // The endpoint and the secret as received are stored in shared state for
                        // later server calls; CommonData.secretKey keeps the value before
                        // decryption.
                        Server.endPoint = authRes["endPoint"].Value;

                        CommonData.secretKey = authRes["secret"];

                        errorCode = 0;
                    }
                }
            }

            // Get Auth
            using (HttpRequest otpTeamDataReq = new HttpRequest("GET", HttpApi.ServerUrl + "/auth/cyletix/team"))
            {
                yield return otpTeamDataReq.Send();

                Debug.Log("Otp Response received");

                // Team data is read from the same server URL; the body is parsed before the error
                // check, and the user, team and data fields are used only when Error is null.
                JSONNode teamData = JSONNode.Parse(otpTeamDataReq.Text);

                if (otpTeamDataReq.Error == null)
                {
                    Team team = Valvador.LitJson.JsonMapper.ToObject<Team>(teamData["team"].ToString());

                    User user = Valvador.LitJson.JsonMapper.ToObject<User>(teamData["user"].ToString());

                    // CommonData is filled before HRBallUIManager.OnLogin, so anything OnLogin
                    // reads from it sees this login's user, team and data.
                    CommonData.user = user;
                    CommonData.team = team;
                    CommonData.SetData(teamData["data"]);
                    CommonData.client = teamData["client"];
                    HRBallUIManager.OnLogin();

                    IGDN.Instance.SetUid(string.Format("{0}", user.userId));

                    // Update AuthToken & set MemberInfo
                    if (CommonData.otpBypass == false)
                    {
                        // Get AnID
                        System.IO.File.WriteAllText(authTokenPath, teamData["authToken"].Value);
                        System.IO.File.WriteAllText(NPTransManager.Instance.startTimeFile, teamData["startTime"].Value);

                        yield return NPBinding.Game.CheckAnIdAsync();
                    }

                    // set ServerTime
                    Ut.openTime = int.Parse(teamData["openTime"].Value);

                    //데이터가 온전치 않을 때
                    if (CommonData.tacticsInfo.starPlayerInfo == null)
                    {
                        UIManager.Instance.LoadLevel("Intro");
                    }
                    else
                    {
                        if (CommonData.player == null)
                        {
                            UIManager.Instance.LoadLevel("Intro");
                        }
                        else
                        {
                            // If any of the character's body, dressAlter or hair strings is empty,
                            // or starPlayerInfo has no entries, the data counts as incomplete.
                            // Such a team goes to Intro if the tutorial is complete, and otherwise
                            // to team creation through LoadingScene.
                            if (CommonData.GetCharacterBase(CommonData.player.characterNo).body.Length == 0 ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).dressAlter.Length == 0 ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).hair.Length == 0 ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).body.Equals("") ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).dressAlter.Equals("") ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).hair.Equals("") ||
                                    CommonData.tacticsInfo.starPlayerInfo.Length <= 0)
                            {
                                if (CommonData.user.IsCompleteTutorial)
                                    UIManager.Instance.LoadLevel("Intro");
                                else
                                    UIManager.Instance.LoadLevel("LoadingScene", new LeagueGameData() { viewName = "TeamCreateView_Tutorial" });
                            }
                            else
                            {
                                //서버시간 이상 체크
                                if (DateTime.Now.GetTotalSeconds() < CommonData.user.rankTime)
                                {
                                    UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("10448"));
                                }
                                else
                                {
                                    // Routing order: tutorial step 15 not done leads to the
                                    // resource check and then the in-game tutorial; a tutorial
                                    // still incomplete after step 15 leads straight to the tactics
                                    // tutorial; a finished tutorial leads to the resource check,
                                    // team data and Intro.
                                    if (CommonData.user.IsCompleteTutorialStep(15) == false)
                                    {
                                        var charBase = CommonData.characterBaseDic[CommonData.player.characterNo];

                                        // Resource positions are checked only when all three parts
                                        // are non-empty; the waits below still run either way.
                                        if (charBase.body != "" && charBase.dressAlter != "" && charBase.hair != "")
                                        {
                                            Cheat.CheckCheatResourcePostion(charBase.body);
                                            Cheat.CheckCheatResourcePostion(charBase.dressAlter);
                                            Cheat.CheckCheatResourcePostion(charBase.hair);
                                        }

                                        // The coroutine yields until the tamper check finishes and
                                        // both bundle references are set. Without the waits, the
                                        // flags read below could still hold their starting values.
                                        while (Cheat.isTamperCheck)
                                            yield return null;

                                        while (Cheat.returnResourceBundle == null || Cheat.returnJsonAssetBundleTable == null)
                                            yield return null;

                                        // IsCheatAppPlay is tested first, so its message wins when
                                        // several flags are set. Closing either cheat message
                                        // calls OnEscapePressed, which opens the quit
                                        // confirmation.
                                        if (Cheat.IsCheatAppPlay)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatAppPlay")).OnClose = p => OnEscapePressed();
                                        }
                                        else if (Cheat.isCheatUsed || Cheat.isCheatedFile)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatMessage")).OnClose = p => OnEscapePressed();
                                        }
                                        else if (Cheat.returnResourceBundle && Cheat.returnJsonAssetBundleTable)
                                        {
                                            MoveIngameTutorial();
                                        }
                                        else
                                        {
                                            UIManager.Instance.LoadLevel("Intro");
                                        }
                                    }
                                    else
                                    if (CommonData.user.IsCompleteTutorial == false)
                                    {
                                        UIManager.Instance.LoadLevel("LoadingScene", new LeagueGameData() { viewName = "GameTacticsPlayView_Tutorial" });
                                    }
                                    else
                                    {
                                        var charBase = CommonData.characterBaseDic[CommonData.player.characterNo];

                                        if (charBase.body != "" && charBase.dressAlter != "" && charBase.hair != "")
                                        {
                                            Cheat.CheckCheatResourcePostion(charBase.body);
                                            Cheat.CheckCheatResourcePostion(charBase.dressAlter);
                                            Cheat.CheckCheatResourcePostion(charBase.hair);
                                        }

                                        while (Cheat.isTamperCheck)
                                            yield return null;

                                        while (Cheat.returnResourceBundle == null || Cheat.returnJsonAssetBundleTable == null)
                                            yield return null;

                                        if (Cheat.IsCheatAppPlay)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatAppPlay")).OnClose = p => OnEscapePressed();
                                        }
                                        else if (Cheat.isCheatUsed || Cheat.isCheatedFile)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatMessage")).OnClose = p => OnEscapePressed();
                                        }
                                        else
                                        {
                                            // The team request runs to completion before message
                                            // 10247 opens. Intro loads only after the player
                                            // closes that message, because the loop polls IsOpen
                                            // every frame.
                                            yield return StartCoroutine("GetTeamCreationData");

                                            PopupState popup2 = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("10247"));

                                            while (popup2.IsOpen)
                                                yield return null;

                                            UIManager.Instance.LoadLevel("Intro");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A failed team request reaches the end of Login, where Loading is cleared and
                    // the warning popup opens.
                    cbtError = true;
                }
            }
            Loading = false;

            if (cbtError == true)
                UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("warning_message_text06"), true);
        }

        /// <summary>
        /// Repeats Login's team-data and routing half against /auth/team, after stopping the
        /// background music. Unlike Login, it saves the token and start time only when otpUpdate is
        /// also true, and it rebuilds the token path itself.
        /// </summary>
        IEnumerator ContinueLogin()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();

            using (HttpRequest otpTeamDataReq = new HttpRequest("GET", HttpApi.ServerUrl + "/auth/team"))
            {
                yield return otpTeamDataReq.Send();

                Debug.Log("Otp Response received");

                JSONNode teamData = JSONNode.Parse(otpTeamDataReq.Text);

                if (otpTeamDataReq.Error == null)
                {
                    Team team = Valvador.LitJson.JsonMapper.ToObject<Team>(teamData["team"].ToString());

                    User user = Valvador.LitJson.JsonMapper.ToObject<User>(teamData["user"].ToString());

                    CommonData.user = user;
                    CommonData.team = team;
                    CommonData.SetData(teamData["data"]);
                    CommonData.client = teamData["client"];
                    HRBallUIManager.OnLogin();

                    IGDN.Instance.SetUid(string.Format("{0}", user.userId));

                    // Update AuthToken & set MemberInfo
                    if (CommonData.otpBypass == false && CommonData.otpUpdate == true)
                    {
                        // Get AnID
                        System.IO.File.WriteAllText(Application.temporaryCachePath + "/authToken.txt", teamData["authToken"].Value);
                        System.IO.File.WriteAllText(NPTransManager.Instance.startTimeFile, teamData["startTime"].Value);

                        yield return NPBinding.Game.CheckAnIdAsync();
                    }

                    // set ServerTime
                    Ut.openTime = int.Parse(teamData["openTime"].Value);

                    //데이터가 온전치 않을 때
                    if (CommonData.tacticsInfo.starPlayerInfo == null)
                    {
                        UIManager.Instance.LoadLevel("Intro");
                    }
                    else
                    {
                        if (CommonData.player == null)
                        {
                            UIManager.Instance.LoadLevel("Intro");
                        }
                        else
                        {
                            if (CommonData.GetCharacterBase(CommonData.player.characterNo).body.Length == 0 ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).dressAlter.Length == 0 ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).hair.Length == 0 ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).body.Equals("") ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).dressAlter.Equals("") ||
                                    CommonData.GetCharacterBase(CommonData.player.characterNo).hair.Equals("") ||
                                    CommonData.tacticsInfo.starPlayerInfo.Length <= 0)
                            {
                                if (CommonData.user.IsCompleteTutorial)
                                    UIManager.Instance.LoadLevel("Intro");
                                else
                                    UIManager.Instance.LoadLevel("LoadingScene", new LeagueGameData() { viewName = "TeamCreateView_Tutorial" });
                            }
                            else
                            {
                                //서버시간 이상 체크
                                if (DateTime.Now.GetTotalSeconds() < CommonData.user.rankTime)
                                {
                                    UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("10448"));
                                }
                                else
                                {
                                    if (CommonData.user.IsCompleteTutorialStep(15) == false)
                                    {
                                        // The in-game tutorial loads only when no cheat flag is
                                        // set and both bundle results are truthy; otherwise a
                                        // cheat message or Intro follows.
                                        var charBase = CommonData.characterBaseDic[CommonData.player.characterNo];

                                        if (charBase.body != "" && charBase.dressAlter != "" && charBase.hair != "")
                                        {
                                            Cheat.CheckCheatResourcePostion(charBase.body);
                                            Cheat.CheckCheatResourcePostion(charBase.dressAlter);
                                            Cheat.CheckCheatResourcePostion(charBase.hair);
                                        }

                                        while (Cheat.isTamperCheck)
                                            yield return null;

                                        while (Cheat.returnResourceBundle == null || Cheat.returnJsonAssetBundleTable == null)
                                            yield return null;

                                        if (Cheat.IsCheatAppPlay)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatAppPlay")).OnClose = p => OnEscapePressed();
                                        }
                                        else if (Cheat.isCheatUsed || Cheat.isCheatedFile)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatMessage")).OnClose = p => OnEscapePressed();
                                        }
                                        else if (Cheat.returnResourceBundle && Cheat.returnJsonAssetBundleTable)
                                        {
                                            MoveIngameTutorial();
                                        }
                                        else
                                        {
                                            UIManager.Instance.LoadLevel("Intro");
                                        }
                                    }
                                    else
                                    if (CommonData.user.IsCompleteTutorial == false)
                                    {
                                        UIManager.Instance.LoadLevel("LoadingScene", new LeagueGameData() { viewName = "GameTacticsPlayView_Tutorial" });
                                    }
                                    else
                                    {
                                        var charBase = CommonData.characterBaseDic[CommonData.player.characterNo];

                                        if (charBase.body != "" && charBase.dressAlter != "" && charBase.hair != "")
                                        {
                                            Cheat.CheckCheatResourcePostion(charBase.body);
                                            Cheat.CheckCheatResourcePostion(charBase.dressAlter);
                                            Cheat.CheckCheatResourcePostion(charBase.hair);
                                        }

                                        while (Cheat.isTamperCheck)
                                            yield return null;

                                        while (Cheat.returnResourceBundle == null || Cheat.returnJsonAssetBundleTable == null)
                                            yield return null;

                                        if (Cheat.IsCheatAppPlay)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatAppPlay")).OnClose = p => OnEscapePressed();
                                        }
                                        else if (Cheat.isCheatUsed || Cheat.isCheatedFile)
                                        {
                                            UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("cheatMessage")).OnClose = p => OnEscapePressed();
                                        }
                                        else
                                        {
                                            // Team data is fetched before message 10247 is shown,
                                            // and Intro loads only once the player has closed that
                                            // message.
                                            yield return StartCoroutine("GetTeamCreationData");

                                            PopupState popup = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("10247"));

                                            while (popup.IsOpen)
                                                yield return null;

                                            UIManager.Instance.LoadLevel("Intro");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    cbtError = true;
                }
            }
            // Reached on success and on a failed team request; a set cbtError adds the warning
            // popup.
            Loading = false;

            if (cbtError == true)
                UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("warning_message_text06"), true);
        }

        /// <summary>
        /// Loads LoadingScene with a LeagueGameData whose viewName selects the tactics tutorial
        /// view.
        /// </summary>
        void MoveIngameTutorial()
        {
            LeagueGameData param1 = new LeagueGameData();
            param1.viewName = "GameTacticsPlayView_Tutorial";

            UIManager.Instance.LoadLevel("LoadingScene", param1);
        }

        /// <summary>
        /// Builds the message from warning_message_text05, a blank line, and
        /// warning_message_cause01 with the code in its {0} slot. Code 7 gives
        /// "&lt;text05&gt;\n\n&lt;cause01 with 7&gt;". The optional callback runs when the popup
        /// closes, however it is closed.
        /// </summary>
        void ShowToyError(Action onError, int errorCode)
        {
            string message = Localization.Get("warning_message_text05");
            message += "\n\n";
            message += string.Format(Localization.Get("warning_message_cause01"), errorCode);

            PopupState popup1 = UIManager.Instance.Popup<MessagePopup>().Open(message, false);

            popup1.OnClose = delegate (PopupState a)
            {
                if (onError != null)
                    onError();
            };
        }

        /// <summary>
        /// The finally block clears Loading after the request completes, and also when the
        /// coroutine is stopped or disposed mid-request.
        /// </summary>
        IEnumerator GetTeamCreationData()
        {
            try
            {
                using (HttpRequest request = new HttpRequest("GET", HttpApi.ServerUrl + "/api/team"))
                {
                    yield return request.Send();
                }
            }
            finally
            {
                Loading = false;
            }
        }
        #endregion

        /// <summary>
        /// Escape opens a close-game confirmation; only its OK handler quits the application, so
        /// other ways of closing it leave the game running.
        /// </summary>
        internal override void OnEscapePressed()
        {
            var popup = HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("info_popup_gameClose"), false);

            popup.OnOK = delegate (PopupState p)
            {
                Application.Quit();
            };
        }

        public void OnClickGPGBtn()
        {
            StartCoroutine("TestGPGDis");
        }
        /// <summary>
        /// Only clears the Loading flag and ends at once.
        /// </summary>
        IEnumerator TestGPGDis()
        {
            Loading = false;
            yield break;
        }
        
        void OnClickUnregisterBtn()
        {
            StartCoroutine("TestUnregister");
        }
        /// <summary>
        /// Runs the full Login flow while holding its own NPListener, which is disposed after Login
        /// finishes; Loading is cleared afterwards. TestLogout below does the same.
        /// </summary>
        IEnumerator TestUnregister()
        {
            using (NPListener npListener = new NPListener(NPListener.ListenerType.Login))
            {
                yield return StartCoroutine("Login");
                Loading = false;
            }
        }

        void OnClickLogoutBtn()
        {
            StartCoroutine("TestLogout");
        }
        IEnumerator TestLogout()
        {
            using (NPListener npListener = new NPListener(NPListener.ListenerType.Login))
            {
                yield return StartCoroutine("Login");
                Loading = false;
            }
        }
    }
}
