// Stands in for the Adjust event-tracking plugin's manager: it counts the events it is given and sends
// nothing.
/// <summary>
/// The tracker's events, by name.
/// </summary>
public partial class AdjustManager
{
	static AdjustManager instance;

	public static AdjustManager Instance
	{
		get { return instance ?? (instance = new AdjustManager()); }
	}

	public int AppOpens;
	public int GuestAccountFailures;

	public void TrackEventAppOpen() { ++AppOpens; }

	public void TrackEventGuestAccountFailure() { ++GuestAccountFailures; }
}
