/*
 * Fetches mini game, clan, attendance and standings data and posts a return-player notice, each
 * through a coroutine started on UIManager.Instance so that the public method returns at once.
 * Each coroutine sends a POST and, on success, reads the reply into the callback's type. On a
 * failure other than Aborted it waits for the HTTP error popup, then still calls back with what
 * RetrieveResults gives; an aborted request never calls back. The finally block closes the loading
 * popup on every path.
 */
using System.Collections;
using Valvador.Http;
using Valvador.UI;
using HRBall.Common;
using HRBall.DataModel;
using HRBall.View;

public class ApiCallPass
{
  /// <summary>
  /// onFinish runs only after the request finishes, and it must not be null, since the coroutine
  /// invokes it without a check.
  /// </summary>
  public static void GetMiniGameMode(System.Action<MiniGameLobbyParam> onFinish)
  {
    UIManager.Instance.StartCoroutine(GetMiniGameModeData(onFinish));
  }

  private static IEnumerator GetMiniGameModeData(System.Action<MiniGameLobbyParam> onFinish)
  {
    try
    {
      using (HttpRequest http = HttpApi.Request("POST", "/get/com.rennoto.hrb.sydaza.jp"))
      {
        // The header sends GameMode.MINI as its integer value, so the server receives a number,
        // not a name.
        http.SetHeader("gameMode", ((int)GameMode.MINI).ToString());
        yield return (object)http.Send();

        if (http.IsSucceeded)
        {
          MiniGameLobbyParam miniGameLobbyParam = http.RetrieveResults<MiniGameLobbyParam>();
          onFinish(miniGameLobbyParam);
        }
        else if (http.ResultState != HttpResultStates.Aborted)
        {
          yield return HRBallUIManager.OpenHttpErrorMessage(http).WaitForCompletion();
          // Waits one more frame after the error popup finishes, before the callback runs.
          yield return (object)null;
          // Unlike the aborted case, an ordinary failure still reaches onFinish, so callers must
          // handle the result of a failed reply.
          onFinish((MiniGameLobbyParam)http.RetrieveResults<MiniGameLobbyParam>());
        }
      }
    }
    finally
    {
      // Also runs in the aborted case, which never calls onFinish.
      HRBallUIManager.Instance.LoadingPopup.Close();
    }
  }

  /// <summary>
  /// Uses the same path and gameMode header as GetMiniGameMode; only the type the reply is read
  /// into differs.
  /// </summary>
  public static void GetClanHome(System.Action<Clan> onFinish)
  {
    UIManager.Instance.StartCoroutine(GetClanHomeData(onFinish));
  }

  private static IEnumerator GetClanHomeData(System.Action<Clan> onFinish)
  {
    try
    {
      using (HttpRequest http = HttpApi.Request("POST", "/get/com.rennoto.hrb.sydaza.jp"))
      {
        http.SetHeader("gameMode", ((int)GameMode.MINI).ToString());
        yield return (object)http.Send();

        if (http.IsSucceeded)
        {
          Clan clan = http.RetrieveResults<Clan>();
          onFinish(clan);
        }
        else if (http.ResultState != HttpResultStates.Aborted)
        {
          yield return HRBallUIManager.OpenHttpErrorMessage(http).WaitForCompletion();
          yield return (object)null;
          onFinish((Clan)http.RetrieveResults<Clan>());
        }
      }
    }
    finally
    {
      HRBallUIManager.Instance.LoadingPopup.Close();
    }
  }

  public static void GetSpecialAttendance(System.Action<SpecialAttendance> onFinish)
  {
    UIManager.Instance.StartCoroutine(GetSpecialAttendanceData(onFinish));
  }

  private static IEnumerator GetSpecialAttendanceData(System.Action<SpecialAttendance> onFinish)
  {
    try
    {
      using (HttpRequest http = HttpApi.Request("POST", "/get/com.rennoto.hrb.sydaza.jp"))
      {
        http.SetHeader("gameMode", ((int)GameMode.MINI).ToString());
        yield return (object)http.Send();

        if (http.IsSucceeded)
        {
          SpecialAttendance specialAttendance = http.RetrieveResults<SpecialAttendance>();
          onFinish(specialAttendance);
        }
        else if (http.ResultState != HttpResultStates.Aborted)
        {
          yield return HRBallUIManager.OpenHttpErrorMessage(http).WaitForCompletion();
          yield return (object)null;
          onFinish((SpecialAttendance)http.RetrieveResults<SpecialAttendance>());
        }
      }
    }
    finally
    {
      HRBallUIManager.Instance.LoadingPopup.Close();
    }
  }

  /// <summary>
  /// No callback: a success does nothing further.
  /// </summary>
  public static void PostGrowthLeagueReturnPlayer()
  {
    UIManager.Instance.StartCoroutine(PostGrowthLeagueReturnPlayerData());
  }

  private static IEnumerator PostGrowthLeagueReturnPlayerData()
  {
    try
    {
      using (HttpRequest http = HttpApi.Request("POST", "/set/com.rennoto.hrb.sydaza.jp"))
      {
        yield return (object) http.Send();

        if (http.IsSucceeded)
        {
        }
        else if (http.ResultState != HttpResultStates.Aborted)
        {
          yield return HRBallUIManager.OpenHttpErrorMessage(http).WaitForCompletion();
          // Reads the failed reply as object and discards it.
          http.RetrieveResults<object>();
          // After the error popup, a second popup is created whose handler shows LobbyView, and
          // the coroutine waits for it to complete.
          PopupState p = PopupState.Create((PopupState.Handler)(_ => UIManager.Instance.View<LobbyView>().Show()));
          yield return p.WaitForCompletion();
        }
      }
    }
    finally
    {
      HRBallUIManager.Instance.LoadingPopup.Close();
    }
  }
    /// <summary>
    /// Uses the same request and header as the other getters, with the reply read as StandingData.
    /// </summary>
    public static void GetSingleStandings(System.Action<StandingData> onFinish)
    {
        UIManager.Instance.StartCoroutine(GetSingleStandingsData(onFinish));
    }
  private static IEnumerator GetSingleStandingsData(System.Action<StandingData> onFinish)
  {
    try
    {
      using (HttpRequest http = HttpApi.Request("POST", "/get/com.rennoto.hrb.sydaza.jp"))
      {
        http.SetHeader("gameMode", ((int)GameMode.MINI).ToString());
        yield return (object)http.Send();

        if (http.IsSucceeded)
        {
          StandingData singleContests = http.RetrieveResults<StandingData>();
          onFinish(singleContests);
        }
        else if (http.ResultState != HttpResultStates.Aborted)
        {
          yield return HRBallUIManager.OpenHttpErrorMessage(http).WaitForCompletion();
          yield return (object)null;
          onFinish((StandingData)http.RetrieveResults<StandingData>());
        }
      }
    }
    finally
    {
      HRBallUIManager.Instance.LoadingPopup.Close();
    }
  }
}
