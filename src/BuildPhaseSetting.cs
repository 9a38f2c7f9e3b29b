using UnityEngine;
using Valvador;
using Valvador.LitJson;

using HRBall.Common;

/// <summary>
/// Only instance fields are mapped from JSON; statics and properties such as InitUrl are not.
/// </summary>
[JsonAutoDetect(Static = false, Property = false)]
public class BuildPhaseSetting
{
	//---------------------------------------
	//PUBLIC STATIC PROPERTIES
	//---------------------------------------
  public static BuildPhaseSetting Instance;
  public const string ResoucePath = "Setting/setting";
  public static string ApiHttpHostAndPort;
  public static string ApiHttpsHostAndPort;
  public static string TickerHttpHostAndPort;
  public static string TickerHttpsHostAndPort;
  public static string ApiHost;

	//---------------------------------------
	//PUBLIC PROPERTIES
	//---------------------------------------
  public string appVersion = "1.0.0";
  public string displayText = string.Empty;
  public string initUrl = "https://static.game.example/api/init?version={0}-{1}";
  public string apiUrl;
  public string tickerUrl;
  public string cdnUrl = "http://cdn.game.example";
  public string assetPath = "/assets";
  public int httpPort;
  public LogType filterLogType = LogType.Warning;
  public bool reportException;
  public bool useLocalResource;
  public string phase = "REAL";
  public bool devLogin;
  /// <summary>
  /// The platform game-service id the sign-in registers.
  /// </summary>
  public string gmsCode;

  public bool isDEV { get { return this.phase == "DEV"; } }
  public bool isDEV2 { get { return this.phase == "DEV2"; } }

  public string InitUrl
  {
    get
    {
      // Null or empty is returned as is, so string.Format never gets a null format. Otherwise {0}
      // is appVersion and {1} is AOS, e.g. "version=1.0.0-AOS".
      if (this.initUrl == null || this.initUrl.Length == 0) return this.initUrl;
      return string.Format(this.initUrl, (object)this.appVersion, (object)"AOS");
    }
  }

	//---------------------------------------
	//PRIVATE STATIC PROPERTIES
	//---------------------------------------
  private static ServerSetting serverSetting;


	//---------------------------------------
	//STATIC CONSTRUCTOR
	//---------------------------------------
  static BuildPhaseSetting()
  {
    // Reads Resources only; reading the asset bundle copy needs a later Load(true).
    Load(false);
  }

	//---------------------------------------
	//STATIC METHODS
	//---------------------------------------
  public static void Load(bool includeAssetBundle)
  {
    TextAsset textAsset = Resources.Load<TextAsset>(BuildPhaseSetting.ResoucePath);
    // The asset bundle is tried only when Resources has no setting file.
    if (textAsset == null && includeAssetBundle)
      textAsset = SingletonMonoBehaviour<TextAssetLoader>.Instance.LoadAsset(BuildPhaseSetting.ResoucePath, false);
    if (textAsset != null)
      BuildPhaseSetting.Instance = JsonMapper.ToObject<BuildPhaseSetting>(textAsset.text);
    else
      BuildPhaseSetting.Instance = new BuildPhaseSetting();
    // Load replaces Instance, but the static serverSetting survives, so Init reapplies server
    // values.
    BuildPhaseSetting.Instance.Init();
  }

  /// <summary>
  /// True when the server's version (the lowest app version it takes) is newer than this app's.
  /// </summary>
  public bool needUpdate
  {
    get
    {
      if (BuildPhaseSetting.serverSetting == null || string.IsNullOrEmpty(BuildPhaseSetting.serverSetting.version))
        return false;
      System.Version server, app;
      if (!System.Version.TryParse(BuildPhaseSetting.serverSetting.version, out server) || !System.Version.TryParse(this.appVersion, out app))
        return false;
      return app < server;
    }
  }

  /// <summary>
  /// Reads the server setting text (JSON of ServerSetting); apply puts it into Instance.
  /// forceUpdate is true when the app must be updated first.
  /// </summary>
  public static void ParseJson(string json, bool apply, out bool forceUpdate)
  {
    ServerSetting setting = JsonMapper.ToObject<ServerSetting>(json);
    if (apply)
      BuildPhaseSetting.Instance.Apply(setting);
    forceUpdate = BuildPhaseSetting.Instance.needUpdate;
  }

  /// <summary>
  /// Fills the app version and platform into a CDN URL that holds {0} and {1} (as initUrl does);
  /// true when it did, so the caller loads again with the new URL.
  /// </summary>
  public bool NeedUpdateUrlGETParam()
  {
    if (string.IsNullOrEmpty(this.cdnUrl) || !this.cdnUrl.Contains("{0}"))
      return false;
    this.cdnUrl = string.Format(this.cdnUrl, (object)this.appVersion, (object)"AOS");
    return true;
  }

  /// <summary>
  /// Drops the loaded setting, so the next Load reads it again (from the downloaded data too);
  /// the server setting stays applied.
  /// </summary>
  public static void ClearCachedSettings()
  {
    BuildPhaseSetting.Instance = null;
  }

  public void Apply(ServerSetting serverSetting)
  {
    BuildPhaseSetting.serverSetting = serverSetting;
    // Initializes Instance, not this object.
    BuildPhaseSetting.Instance.Init();
  }

  private void Init()
  {
    if (BuildPhaseSetting.serverSetting != null)
    {
      this.apiUrl = BuildPhaseSetting.serverSetting.apiUrl;
      this.tickerUrl = BuildPhaseSetting.serverSetting.tickerUrl;
      this.cdnUrl = BuildPhaseSetting.serverSetting.cdnUrl;
      this.httpPort = BuildPhaseSetting.serverSetting.httpPort;
    }
    // Cleared first so values from an earlier Init don't survive an empty URL or a scheme change.
    // A non-empty malformed URL makes new Uri throw.
    BuildPhaseSetting.ApiHost = (string) null;
    BuildPhaseSetting.ApiHttpHostAndPort = (string) null;
    BuildPhaseSetting.ApiHttpsHostAndPort = (string) null;
    if (!string.IsNullOrEmpty(this.apiUrl))
    {
      System.Uri uri = new System.Uri(this.apiUrl);
      BuildPhaseSetting.ApiHost = uri.Host;
      // Any other scheme leaves both host:port values null, though ApiHost is still set.
      if (uri.Scheme == "http")
      {
        BuildPhaseSetting.ApiHttpHostAndPort = string.Format("{0}:{1}", (object) uri.Host, (object) uri.Port);
      }
      else if (uri.Scheme == "https")
      {
        BuildPhaseSetting.ApiHttpsHostAndPort = string.Format("{0}:{1}", (object) uri.Host, (object) uri.Port);
        if (this.httpPort > 0)
          BuildPhaseSetting.ApiHttpHostAndPort = string.Format("{0}:{1}", (object) uri.Host, (object) this.httpPort);
      }
    }
    BuildPhaseSetting.TickerHttpHostAndPort = (string) null;
    BuildPhaseSetting.TickerHttpsHostAndPort = (string) null;
    if (!string.IsNullOrEmpty(this.tickerUrl))
    {
      System.Uri uri = new System.Uri(this.tickerUrl);
      if (uri.Scheme == "http")
      {
        BuildPhaseSetting.TickerHttpHostAndPort = string.Format("{0}:{1}", (object) uri.Host, (object) uri.Port);
      }
      else if (uri.Scheme == "https")
      {
        BuildPhaseSetting.TickerHttpsHostAndPort = string.Format("{0}:{1}", (object) uri.Host, (object) uri.Port);
        if (this.httpPort > 0)
          BuildPhaseSetting.TickerHttpHostAndPort = string.Format("{0}:{1}", (object) uri.Host, (object) this.httpPort);
      }
    }
  }
}
