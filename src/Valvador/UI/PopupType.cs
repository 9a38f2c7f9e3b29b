namespace Valvador.UI
{
	/// <summary>
	/// Where a popup shows: with the ordinary popups, or above them (CapSys, the system's alerts).
	/// </summary>
	public enum PopupType
	{
		Standard,
		CapSys,
	}
}
