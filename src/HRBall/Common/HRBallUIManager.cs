/*
 * Extends the base UI manager to add fade transitions around views and popups, turn HTTP errors
 * into popups with follow-up navigation, and map link targets to screens. OnAwakeUI wires global
 * delegates, log and HTTP handlers at startup, and OnDestroyUI unhooks the handlers. The static
 * flags loggedIn and gameDataLoaded, set by OnLogin and OnGameDataLoad, decide whether failed
 * writes trigger a user resync and whether GoToLogin can show the login view or must fall back to
 * the download view. Clicks reuse a pool of eight effect slots.
 */
using UnityEngine;
using Valvador.UI;
using Valvador.Data;
using Valvador.Http;
using System.Collections;
using HRBall.Components;
using HRBall.Popup;
using HRBall.View;
using HRBall.DataModel;
using System;
using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine.SceneManagement;
using WELVIVIK;
using TelreLor.View;

namespace HRBall.Common
{
  public class HRBallUIManager : UIManager
  {
		private static readonly string loadingPopupName = "LoadingPopup";
    private static string START_MENU = string.Empty;

    /// <summary>
    /// Casts the base singleton with "as", so it yields null if the base instance is some other
    /// UIManager subtype.
    /// </summary>
    public static HRBallUIManager Instance
    {
      get
      {
        return UIManager.Instance as HRBallUIManager;
      }
    }

    /// <summary>
    /// Maps an API path to the model type DataSync should deserialize into. "/user" and "/team"
    /// must match exactly, while any path starting with "/players/", such as "/players/12", gives
    /// Player. Every other path, including "/user/1", gives null.
    /// </summary>
    public static Type GetSyncValueType(string apiPath)
    {
      if (apiPath == "/user")
      {
        return typeof(User);
      }
      else if (apiPath == "/team")
      {
        return typeof(Team);
      }
      else if (apiPath.StartsWith("/players/"))
      {
        return typeof(Player);
      }
      return null;
    }

    /// <summary>
    /// The sync delegate, log filter and handlers are set before base.OnAwakeUI runs, so they are
    /// in place for anything the base setup triggers.
    /// </summary>
    protected override void OnAwakeUI()
    {
      DataSync.ValueTypeDelegate = GetSyncValueType;

      Debug.logger.filterLogType = BuildPhaseSetting.Instance.filterLogType;

      if (BuildPhaseSetting.Instance.reportException)
      {
        Application.logMessageReceived += LogHandler;
      }
      DataSource.Instance.OnHttpError += OnHttpError;

      Localization.language = "japanese";

      InitEffectObj();

      if (TargetFrameRate < 60)
      {
        gameObject.AddComponent<ScrollViewTargetFrameRate>();
      }

      base.OnAwakeUI();

      // Adds a letterbox when the screen is wider than 9:16. For a 1920-high screen the limit is
      // ceil(1920*9/16) = 1080, so 1080 wide gets none and 1200 wide gets one.
      Vector2 s = NGUITools.screenSize;

      if (s.x > Mathf.Ceil(s.y * 9 / 16))
      {
        UIUtils.Instantiate(Resources.Load<GameObject>("Prefab/LetterBox"), transform, "LetterBox");
      }
      WELVIVIK.NPAccount.Instance.setLocale(WELVIVIK.NPLocale.JA_JP);
      WELVIVIK.NPAccount.Instance.setCountry(WELVIVIK.NPCountry.Japan);

      // The store observer is registered only when StoreManager says it should be.
      if (StoreManager.Instance.IsInitObserver())
        IOSStoreBinding.AddObserver();

      this.InitAppsFlyer();
    }

    /// <summary>
    /// Unsubscribes the same handlers OnAwakeUI added, so they stop firing after this manager is
    /// gone. HasInstance is checked before DataSource.Instance is touched.
    /// </summary>
    protected override void OnDestroyUI()
    {
      if (DataSource.HasInstance)
        DataSource.Instance.OnHttpError -= OnHttpError;
      if (BuildPhaseSetting.Instance.reportException)
      {
        Application.logMessageReceived -= LogHandler;
      }
      base.OnDestroyUI();
    }

    /// <summary>
    /// Only exceptions open the exception popup, showing the message and stack trace separated by a
    /// blank line.
    /// </summary>
    private void LogHandler(string condition, string stackTrace, LogType type)
    {
      if (type == LogType.Exception)
      {
        Popup<SimplePopup>("ExceptionPopup").Open(condition + "\n\n" + stackTrace);
      }
    }

    protected override void OnBeginLoading()
    {
      Instance.LoadingPopup.Open();
    }

    protected override void OnEndLoading()
    {
      Instance.LoadingPopup.Close();
    }

    /// <summary>
    /// Disables effect cameras under the layer that was on top, including inactive children.
    /// OnHidePopup re-enables them on the layer that becomes top again.
    /// </summary>
    protected override void OnShowPopup(UILayer popup, UILayer oldTop)
    {
      if (oldTop != null)
      {
        foreach (var effectCamera in oldTop.GetComponentsInChildren<ScrollViewEffectCamera>(true))
        {
          effectCamera.IsEnabled = false;
        }
      }
    }

    protected override void OnHidePopup(UILayer popup, UILayer newTop)
    {
      if (newTop != null)
      {
        foreach (var effectCamera in newTop.GetComponentsInChildren<ScrollViewEffectCamera>(true))
        {
          effectCamera.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// The order of checks matters: the loading popup and the fade popup itself never fade, then a
    /// LayerOptions component can decide, and everything else fades by default.
    /// </summary>
    private bool IsFadable(UILayer layer)
    {
      if (layer.name == loadingPopupName)
        return false;
      if (layer is FadePopup)
        return false;

      var option = layer.GetComponent<LayerOptions>();
      if (option != null)
        return option.Fadable;

      return true;
    }

    /// <summary>
    /// Views go through OnShowView. If a popup is shown again while its fade-out is still running,
    /// the hide coroutine is stopped so it does not call base.OnHideLayer after the reshow.
    /// Stopping by name works only because DoHidePopup is started by name.
    /// </summary>
    protected override void OnShowLayer(UILayer layer)
    {
      switch (layer.LayerType)
      {
        case UILayerTypes.View:
          {
            StartCoroutine(OnShowView(layer as UIView));
          }
          break;
        case UILayerTypes.Popup:
          if (layer.name == hidingPopup)
          {
            StopCoroutine("DoHidePopup");
            hidingPopup = null;
          }
          base.OnShowLayer(layer);
          if (IsFadable(layer))
            FadePopup.OnShowPopup();
          break;
        default:
          base.OnShowLayer(layer);
          break;
      }
    }

    /// <summary>
    /// Name of the popup whose fade-out coroutine is running, or null when none is.
    /// </summary>
    private string hidingPopup;
    protected override void OnHideLayer(UILayer layer)
    {
      switch (layer.LayerType)
      {
        case UILayerTypes.View:
          base.OnHideLayer(layer);
          break;
        // Unity cannot start a coroutine on an inactive object, so the popup is hidden at once
        // when this manager is inactive.
        case UILayerTypes.Popup:
          if (gameObject.activeInHierarchy)
            StartCoroutine("DoHidePopup", layer);
          else
            base.OnHideLayer(layer);
          break;
        default:
          base.OnHideLayer(layer);
          break;
      }
    }

    /// <summary>
    /// CurrentView is captured before the base show replaces it, so the fade plays only when the
    /// view actually changes. The coroutine has no real wait, so StartCoroutine runs it to the end
    /// immediately.
    /// </summary>
    private IEnumerator OnShowView(UIView view)
    {
      var oldView = CurrentView;

      base.OnShowLayer(view);

      if (view != oldView && IsFadable(view))
      {
        FadePopup.OnShowView();
      }
      yield break;
    }

    /// <summary>
    /// For fadable popups, waits for the fade-out, then hides the fade layer before the real hide.
    /// hidingPopup is cleared first so OnShowLayer no longer treats this popup as mid-hide.
    /// </summary>
    private IEnumerator DoHidePopup(UIPopup popup)
    {
      hidingPopup = popup.name;
      if (IsFadable(popup))
      {
        yield return FadePopup.OnHidePopup();
        FadePopup.Hide();
      }
      hidingPopup = null;
      base.OnHideLayer(popup);
    }

    /// <summary>
    /// The loading and fade popups are requested with the top-most flag true, as GetMessagePopup
    /// names it, while MessagePopup uses false.
    /// </summary>
    public LoadingPopup LoadingPopup
    {
      get
      {
        return Popup<LoadingPopup>(true);
      }
    }

    public MessagePopup GetMessagePopup(bool topMost)
    {
      return Popup<MessagePopup>(topMost);
    }

    public MessagePopup MessagePopup
    {
      get
      {
        return GetMessagePopup(false);
      }
    }

    public FadePopup FadePopup
    {
      get
      {
        return Popup<FadePopup>(true);
      }
    }

    /// <summary>
    /// Reuses an already loaded LobbyView, and loads the Lobby scene only when it is missing.
    /// </summary>
    public void GoToHome()
    {
      if (IsViewLoaded<LobbyView>())
        View<LobbyView>().Show();
      else
        LoadLevel(Constants.Scene.Lobby, "LobbyView", null);
    }

    public void GoToDownload()
    {
      LoadLevel(Constants.Scene.Intro, "DownloadView", null);
    }

    /// <summary>
    /// Before game data has loaded, the login view cannot be used, so the download view is loaded
    /// instead.
    /// </summary>
    public void GoToLogin()
    {
      if (gameDataLoaded)
      {
        if (IsViewLoaded<LoginView>())
          View<LoginView>().Show();
        else
          LoadLevel(Constants.Scene.Intro, "LoginView", null);
      }
      else
      {
        GoToDownload();
      }
    }

    /// <summary>
    /// A failed POST, PUT or DELETE after login may have left local state out of step, so user data
    /// is resynced; reads are not. When the request has its error handler disabled, handling still
    /// runs if the error result asks for an action other than NONE.
    /// </summary>
    public void OnHttpError(HttpRequest req)
    {
      HttpApiUtils.DumpError(req);

      if (req.State.IsDone() == false && loggedIn)
      {
        if (req.Method == "POST" ||
            req.Method == "PUT" ||
            req.Method == "DELETE"
        )
        {
          UserSync.Instance.Resync();
        }
      }

      if (HttpApiUtils.IsErrorHandlerDisabled(req))
      {
        var errorResult = HttpApiUtils.GetErrorResult(req);
        if (errorResult != null && errorResult.errorAction != ErrorAction.NONE)
        {
          HandleHttpError(req);
        }
      }
      else
      {
        HandleHttpError(req);
      }
    }

    /// <summary>
    /// Static, so the flags persist across manager instances and scene loads.
    /// </summary>
    private static bool loggedIn = false;
		private static bool gameDataLoaded = false;

    public static void OnLogin()
    {
      loggedIn = true;

      TickerClient.Instance.OnLogin();

      UserSync.Instance.OnLogin();
    }

		public static void OnGameDataLoad()
		{
			gameDataLoaded = true;
		}

    private void OnSyncUser()
    {
      UserSync.Instance.OnSyncUser();
    }

    /// <summary>
    /// Returns an enumerator only; the caller must run it as a coroutine.
    /// </summary>
    public static IEnumerator SyncAll(UILayer layer, System.Action onSuccess)
    {
      return UserSync.Instance.SyncFirst(layer, onSuccess);
    }

    /// <summary>
    /// The message starts as the generic key and is replaced by a key per result state when the
    /// server sent no error result, or by the server's own message otherwise. Codes 90000, 90003
    /// and 90001 open the maintenance, banned and update popups instead, and only the message popup
    /// offers a retry.
    /// </summary>
    public static PopupState OpenHttpErrorMessage(HttpRequest req)
    {
      string message = "warning_message_text04";
      var errorResult = HttpApiUtils.GetErrorResult(req);

      bool isRetry = HttpApiUtils.IsErrorHandlerRetry(req);

      if (errorResult == null)
      {
        switch (req.ResultState)
        {
          case HttpResultStates.ServerError: message = "warning_message_text01"; break;
          case HttpResultStates.TimedOut: message = "warning_message_text02"; break;
          case HttpResultStates.Exception: message = "warning_message_text03"; break;
        }
      }
      else
      {
        message = errorResult.message;
      }

      if (errorResult == null)
      {
        return Instance.GetMessagePopup(true).Open(message, isRetry);
      }

      if (errorResult.code == 90000)
      {
        return Instance.Popup<MaintenancePopup>(true).Open(errorResult);
      }
      if (errorResult.code == 90003)
      {
        return Instance.Popup<BannedInfoPopup>(true).Open(errorResult);
      }
      if (errorResult.code == 90001)
      {
        return Instance.Popup<UpdatePopup>(true).Open();
      }

      return Instance.GetMessagePopup(true).Open(message, isRetry);
    }

    /// <summary>
    /// Uses the same code-to-popup mapping as OpenHttpErrorMessage, but its message popup never
    /// offers a retry.
    /// </summary>
    public static PopupState OpenApiErrorMessage(ErrorResult result)
    {
      if (result.code == 90000)
      {
        return Instance.Popup<MaintenancePopup>(true).Open(result);
      }
      if (result.code == 90003)
      {
        return Instance.Popup<BannedInfoPopup>(true).Open(result);
      }
      if (result.code == 90001)
      {
        return Instance.Popup<UpdatePopup>(true).Open();
      }
      return Instance.GetMessagePopup(true).Open(result.message, false);
    }

    /// <summary>
    /// The tutorial state is read before the popup opens. When the popup closes, the follow-up is
    /// chosen in order: tutorial goes to download, then a custom handler, then the error result's
    /// action. With none of these, closing does nothing more.
    /// </summary>
    public static void HandleHttpError(HttpRequest req)
    {
      bool isOnTutorial = TutorialPopup.IsActive;
      var popup = OpenHttpErrorMessage(req);
      var errorResult = HttpApiUtils.GetErrorResult(req);
      var handler = HttpApiUtils.GetCustomErrorHandler(req);
      if (isOnTutorial)
      {
        popup.OnClose = (_) =>
        {
          Instance.GoToDownload();
        };
      }
      else if (handler != null)
      {
        popup.OnClose = (_) =>
        {
          HandleError(req, errorResult, handler);
        };
      }
      else if (errorResult != null)
      {
        popup.OnClose = (_) =>
        {
          HandleErrorResult(errorResult);
        };
      }
    }

    /// <summary>
    /// The custom handler runs only when there is no error result or HandleErrorResult did not act.
    /// For example, errorAction NONE returns false, so the handler runs.
    /// </summary>
    public static void HandleError(HttpRequest req, ErrorResult errorResult, System.Action<HttpRequest> handler)
    {
      if (errorResult == null || !HandleErrorResult(errorResult))
      {
        handler(req);
      }
    }

    /// <summary>
    /// Returns true only for actions it performed. Unlisted actions return false, so callers can
    /// fall back to their own handling.
    /// </summary>
    public static bool HandleErrorResult(ErrorResult errorResult)
    {
      switch (errorResult.errorAction)
      {
        case ErrorAction.HOME:
          Instance.LoadLevel(Constants.Scene.Lobby, "LobbyView", null);
          return true;
        case ErrorAction.LOGIN:
          Instance.GoToDownload();
          return true;
        case ErrorAction.LOGOUT:
          Instance.LogoutNGoToDownload();
          return true;
        case ErrorAction.MARKET: // for Android
          Application.OpenURL("market://details?id=com.sydaza.protac");
          return true;
        case ErrorAction.MAINTENANCE:
          Application.Quit();
          return true;
      }
      return false;
    }

    void LogoutNGoToDownload()
    {
      StartCoroutine(Instance.ToyLogout());
    }

    /// <summary>
    /// A token refresh is started unless one is already in progress, in which case no listener
    /// exists and there is no wait. The download view is loaded before NPLogin.Logout runs.
    /// </summary>
    public IEnumerator ToyLogout()
    {
      Debug.LogWarning("----------ToyLogout START-------------");
			NPListener listener = null;
      if (NPLogin.GetTokenRefreshStatus() != NPLogin.TOKEN_REFRESH_RESULT_START)
      {
       	listener = new NPListener();
        NPLogin.LoginForRefreshToken(listener);
      }
      // Waits for the refresh's answer (a refresh that fails, as without an SDK sign-in, ends the wait too).
      while (listener != null && listener.IsDone == false)
      {
        yield return null;
      }
			if (listener != null)
			{
				listener.Dispose();
			}
      LoadLevel(Constants.Scene.Intro, "DownloadView", null);

      NPLogin.Logout();
      Debug.LogWarning("----------ToyLogout END-------------");
    }

    /// <summary>
    /// On resume only, and outside the Intro and InGame scenes, asks ToyManager to check whether
    /// the token has expired.
    /// </summary>
    private void OnApplicationPause(bool bPause)
    {
      if (bPause == false)
      {
        string currentScene = SceneManager.GetActiveScene().name;
        if (!currentScene.Equals(Constants.Scene.Intro) && !currentScene.Equals("InGame") && ToyManager.Instance != null)
        {
          ToyManager.Instance.CheckTokenExpired();
        }
      }
    }


    /// <summary>
    /// Reusable click-effect slots. A slot is marked active while its effect plays and is freed by
    /// the EffectManager callback.
    /// </summary>
    private List<ClickEffectObject>objs = new List<ClickEffectObject>();

    public class ClickEffectObject
    {
      public GameObject effectObj;
      public bool active;
    }

    /// <summary>
    /// The count guard keeps repeated calls from growing the pool past eight. The slots start empty
    /// and their objects are created on first use. Assigning onClick replaces any previous click
    /// handler.
    /// </summary>
    void InitEffectObj()
    {
      if (objs.Count > 7) 
        return;

      for (int i = 0; i < 8; i++)
      {
        ClickEffectObject obj = new ClickEffectObject();
        objs.Add(obj);
      }

      UICamera.onClick = ShowClickEffect;
    }

    /// <summary>
    /// Takes the first free slot. If all eight are playing, the click shows no effect. The effect
    /// object is created once per slot under the "Camera" child and placed at the click position
    /// with z set to 0.
    /// </summary>
    void ShowClickEffect(GameObject sender)
    {
      Vector3 pos = UICamera.lastWorldPosition;

      if (CheckEnableClickEffect(sender) == false)
        return;

      ClickEffectObject obj = objs.Find(p => p.active == false);
      if (obj != null)
      {
        if (obj.effectObj == null)
        {
          obj.effectObj = Instantiate(Resources.Load("Prefab/fx_click")) as GameObject;
          obj.effectObj.transform.parent = transform.Find("Camera");
          obj.effectObj.name = "ClickFx";
        }

        if (!obj.active)
        {
          obj.effectObj.transform.position = new Vector3(pos.x, pos.y, 0);
          EffectManager effectManager = obj.effectObj.GetComponent<EffectManager>();
          effectManager.ClickEffect(obj, (ClickEffectObject o) =>
            {
              o.active = false;
            });
          obj.active = true;
        }
      }
    }

    /// <summary>
    /// The component checks run in order, so a sender with a UISprite or UITexture shows the effect
    /// even if it also has CheckClickEffect or UIDragScrollView. A "tracing_bg" sprite shows it
    /// only when named "Close" or "Ok".
    /// </summary>
    bool CheckEnableClickEffect(GameObject sender)
    {
      if (sender.name == "UI Root")
        return false;

      if (sender.GetComponent<UISprite>() != null)
      {
        string spriteName = sender.GetComponent<UISprite>().spriteName;
        if (spriteName == "tracing_bg")
        {
          if (sender.name == "Close" || sender.name == "Ok")
            return true;
          else
            return false;
        }

        return true;
      }
      else if (sender.GetComponent<UITexture>() != null)
      {
        return true;  
      }    
      else if (sender.GetComponent<CheckClickEffect>() != null)
      {
        return false;
      }
      else if (sender.GetComponent<UIDragScrollView>() != null)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Stores the start menu in a static field until GetStartMenuData reads it.
    /// </summary>
    public void OnReceiveAndroidStartMenu(string menu)
    {
      Debug.LogWarning("OnReceiveAndroidStartMenu ===> " + menu);
      START_MENU = menu;
    }

    /// <summary>
    /// The value is consumed once: it is cleared on read, so a second call returns an empty string.
    /// </summary>
    public string GetStartMenuData()
    {
      string menu_data = START_MENU;
      START_MENU = string.Empty;
      return menu_data;
    }

    /// <summary>
    /// Maps a link target string to a screen; unknown targets only log a warning. For the package,
    /// special attendance and mission targets, the active lobby's own button handler is used, and
    /// elsewhere the matching popup is opened directly.
    /// </summary>
    public void MoveLinkTarget(string target)
    {
      switch (target)
      {
        case "LOBBY":
          GoToHome();
          break;
        case "SINGLE_LEAGUE":
          UIManager.Instance.View<SingleLeagueView>().Show();
          break;
        case "GROWTH_LEAGUE":
          UIManager.Instance.View<GrowthLeagueView>().Show();
          break;
        case "RANKING":
          UIManager.Instance.View<RankingView>().Show(false);
          break;
        case "MINI_GAME":
          MiniGameLobbyView.ShowLobby();
          break;
        case "FRIENDS":
          UIManager.Instance.View<FriendView>().Show();
          break;
        case "GACHA":
          UIManager.Instance.View<GachaView>().Show();
          break;
        case "OPINION_BOX":
          UIManager.Instance.View<OpinionBoxView>().Show();
          break;
        case "TEAM_FACILITY":
          TeamFacilitiesMyView.ShowMyView();
          break;
        case "SCENARIO_EVENT":
          UIManager.Instance.View<ScenarioView>().Show(null, false, ScenarioDifficulty.EASY);
          break;
        case "ITEM_SHOP":
          UIManager.Instance.View<ItemShopView>().Show();
          break;
        case "TRADE":
          UIManager.Instance.View<TradeView>().Show();
          break;
        case "DIAMOND_SHOP":
          UIManager.Instance.Popup<GoodsShopDiamondPopup>().Open();
          break;
        case "PLATINUM_PACKAGE":
          if (this.isLobbyView())
            (UIManager.Instance.CurrentView as LobbyView).OnClickSpecialBuyBtn1();
          else 
            UIManager.Instance.Popup<GoodsShopPackagePopup>().Open(PackageProductType.PLATINUM_PACKAGE);
          break;
        case "DIAMOND_PACKAGE":
          if (this.isLobbyView())
            (UIManager.Instance.CurrentView as LobbyView).OnClickSpecialBuyBtn2();
          else 
            UIManager.Instance.Popup<GoodsShopPackagePopup>().Open(PackageProductType.DIAMOND_PACKAGE);
          break;
        case "BALL_CHARGE_SHOP":
          GoodsShopBallPopup.Open();
          break;
        case "DAILY_ATTENDANCE":
          AttendancePopup.Open();
          break;
        case "SPECIAL_ATTENDANCE":
        {
          if (this.isLobbyView())
            (UIManager.Instance.CurrentView as LobbyView).OnClickSpecialAttendanceBtn();
          else
          {
            ApiCallPass.GetSpecialAttendance((SpecialAttendance res) =>
              {
                UIManager.Instance.Popup<AttendanceSpecialPopup>().Open(res);
              }
            );
          }
          break;
        }
        case "NOTICE":
          ToyManager.Instance.ShowNotice();
          break;
        case "MISSION":
          if (this.isLobbyView())
            (UIManager.Instance.CurrentView as LobbyView).OnClickMissionBtn();
          else 
            UIManager.Instance.WaitForResponse<MissionData>(HttpApi.GetMissionData(), (res) => { UIManager.Instance.Popup<MissionPopup>().Open(res); });
          break;
        case "LIMIT_PASS":
          UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.LimitBreak);
          break;
        case "LOCKER":
          UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.PlayerList);
          break;
        default:
        {
          Debug.LogWarning("Empty Page : " + target);
          break;
        }
      }
    }

    /// <summary>
    /// True only in the Lobby scene when the LobbyView is active and enabled.
    /// </summary>
    bool isLobbyView()
    {
      if ((SceneManager.GetActiveScene().name == "Lobby") && UIManager.Instance.View<LobbyView>().isActiveAndEnabled)
        return true;
      return false;
    }

    /// <summary>
    /// The parameter is ignored; outside the Intro scene, back always goes home.
    /// </summary>
    public override void GoBack (object param = null) 
    {
      if (SceneManager.GetActiveScene().name != "Intro") 
      {
        GoToHome ();
      }
    }

    /// <summary>
    /// Conversion-data results are delivered by method name to the "AppsFlyerTrackerCallbacks"
    /// object.
    /// </summary>
    private void InitAppsFlyer()
    {
      AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
      AppsFlyer.setAppID("com.sydaza.protac");
      AppsFlyer.setIsDebug(true);
      AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
    }
  }
}
