// Stands in for the AppsFlyer install-tracking plugin: it holds the settings it is given and sends
// nothing, so no conversion data ever comes back.
/// <summary>
/// Static calls into the tracker.
/// </summary>
public static partial class AppsFlyer
{
	public static string devKey;
	public static string appId;
	public static bool isDebug;

	public static void init(string devKey) { AppsFlyer.devKey = devKey; }

	public static void setAppID(string appId) { AppsFlyer.appId = appId; }

	public static void setIsDebug(bool isDebug) { AppsFlyer.isDebug = isDebug; }

	public static void loadConversionData(string callbackObject, string onData, string onError) { }
}
