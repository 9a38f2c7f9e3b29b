/*
 * Holds global audio toggles, the in-app purchase product identifiers and the scene names that the
 * UI manager passes to level loading.
 */
using UnityEngine;

public static class Constants
{
  public static bool configBgm = true;
  public static bool configSfx = true;

  public readonly static string[] IOS_IAP_PRODUCT_ID =
  {
    "protac.sydaza.com.120",
    "protac.sydaza.com.480",
    "protac.sydaza.com.960",
    "protac.sydaza.com.2400",
    "protac.sydaza.com.3600",
    "protac.sydaza.com.6000",
    "protac.sydaza.com.9800",
    "protac.sydaza.com.pack1",
    "protac.sydaza.com.pack2"
  };

  public static class Scene
	{
		public const string Intro = "Intro";
		public const string Lobby = "Lobby";
		public const string Lineup = "Lineup";
    public const string MiniGame = "MiniGame";
  }
}
