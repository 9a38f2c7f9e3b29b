/// <summary>
/// Plain fields for a version, phases, URLs and an HTTP port, read from JSON.
/// </summary>
public class ServerSetting
{
  public string version;
  public string phase;
  public string cbtPhase;
  public string apiUrl;
  public string tickerUrl;
  public string cdnUrl;
  public int httpPort;
}
