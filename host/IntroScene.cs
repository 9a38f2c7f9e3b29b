using System;
using System.Linq;
using HRBall.Components;
using HRBall.Popup;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the first scene, "Intro", as the scene file would: the DataSource that
	/// holds the game's data tree, with its serialized type name set before it wakes. The "UI Root"
	/// (HRBallUIManager showing DownloadView) comes from UIRoots; the singletons the code reaches
	/// through Instance make themselves. Prefabs are the engine stand-in's placeholders (Resources.Placeholder); the host
	/// registers what a prefab sets and no code can look up: the views' header and footers, MessagePopup's
	/// buttons, which its code holds in fields and the player finds by name, and the skill album's rows.
	/// </summary>
	public static class IntroScene
	{
		/// <summary>The DataSource every UI scene holds (it is not kept across loads; the data lives in CommonData).</summary>
		public static void BuildDataSource()
		{
			InGameScene.Root<DataSource>("DataSource", null, "typeName", "CommonData");
		}

		public static void Build()
		{
			BuildDataSource();
			RegisterPrefabs();
		}

		/// <summary>
		/// What a view's prefab sets and no code can look up: the header and footers it shows (UIView.header, footers).
		/// The lobby's screens show the common header and, with their own footer, the common buttons.
		/// </summary>
		static readonly string[][] viewLayers = {
			new[] { "LobbyView", "LobbyButtons" }, new[] { "InventoryView", "InventoryButtons" },
			new[] { "InventoryLockerView", "InventoryLockerButtons" }, new[] { "LineupView", "LineupButtons" },
			new[] { "ClanView", "ClanButtons" }, new[] { "FriendView", "FriendButtons" }, new[] { "GachaView", "GachaButtons" },
			new[] { "GrowthLeagueView", "GrowthLeagueButtons" }, new[] { "RankingView", "RankingButtons" },
			new[] { "ScenarioView", "ScenarioButtons" }, new[] { "SingleLeagueView", "SingleLeagueButtons" },
			new[] { "AchievementView", "AchievementButtons" }, new[] { "TeamFacilitiesMyView", "FacilitiesButtons" },
			new[] { "TeamFacilitiesFriendView", "FacilitiesFriendButtons" }, new[] { "ItemShopView" }, new[] { "TradeView" },
			new[] { "MiniGameLobbyView" }, new[] { "OpinionBoxView" },
		};

		static void RegisterPrefabs()
		{
			foreach (string[] layers in viewLayers) {
				Type type = Array.Find(typeof(LoginPopup).Assembly.GetTypes(), t => t.Name == layers[0] && typeof(UIView).IsAssignableFrom(t));
				Component view = Prefab("View/" + layers[0], type).GetComponent(type);
				InGameScene.Set(view, "header", "CommonHeader");
				InGameScene.Set(view, "footers", new[] { layers.Length > 1 ? layers[1] : null, "CommonButtons" }.Where(f => f != null).ToArray());
			}

			// The ranking screen's prefab holds the ranking coin shop (RankingView.isCoinshop), which its buttons open.
			InGameScene.Set(Resources.Load<GameObject>("View/RankingView").GetComponent<HRBall.View.RankingView>(), "isCoinshop", true);
			// The scenario player picker's OK button (NGUIPopup binds a button named after a result).
			Child(Prefab("Popup/" + nameof(SelectScenarioPlayerPopup), typeof(SelectScenarioPlayerPopup)), "OK", typeof(UIButton));

			GameObject message = Prefab("Popup/MessagePopup", typeof(MessagePopup));
			var popup = message.GetComponent<MessagePopup>();
			InGameScene.Set(popup, "messageLabel", Child(message, "Message", typeof(UILabel)).GetComponent<UILabel>());
			InGameScene.Set(popup, "ok", Child(message, "OK", typeof(UIButton), typeof(EffectManager)));
			InGameScene.Set(popup, "cancel", Child(message, "Cancel", typeof(UIButton)));
			GameObject close = Child(message, "Close", typeof(UIButton));
			Child(close, "Label", typeof(UILabel), typeof(UILocalize));
			InGameScene.Set(popup, "close", close);

			// The player info that the limit-break and main-skill material pickers give their own message to holds one
			// default message line (PlayerInfoRenderer.defaultMessages).
			foreach (Type picker in new[] { typeof(LimitBreakPopup), typeof(MainSkillMaterialPopup) }) {
				GameObject info = Child(Prefab("Popup/" + picker.Name, picker), "Selection/Info/PlayerInfo(Clone)", typeof(PlayerInfoRenderer));
				InGameScene.Set(info.GetComponent<PlayerInfoRenderer>(), "defaultMessages", new string[1]);
			}
			// The skill album's rows hold their skill (DataHolder), which a main skill's tap reads.
			GameObject album = Prefab("Popup/" + nameof(SkillAlbumPopup), typeof(SkillAlbumPopup));
			foreach (string list in new[] { "MainSkill", "SubSkill" }) {
				GameObject row = Child(album, list + "/Scroll/Data", typeof(DataScrollPanel)).GetComponent<DataScrollPanel>().ItemPrefab;
				row.SetActive(false);
				row.AddComponent<DataHolder>();
			}
			RegisterStatPages(Prefab("Popup/SingleLeagueRankingPopup", typeof(SingleLeagueRankingPopup)));
			RegisterStatPages(Prefab("Popup/GrowthLeagueRankingPopup", typeof(GrowthLeagueRankingPopup)));
		}

		/// <summary>
		/// The league standings popups' stat pages: Batter/ and Pitcher/ hold Page1..4, one header per stat column (named
		/// after the stat, in the order the rows fill Data1..5), with the first page shown.
		/// </summary>
		static readonly string[][] statPages = {
			new[] { "BA", "B_G", "PA", "AB", "H" }, new[] { "H2", "H3", "HR", "R", "RBI" }, new[] { "B_SO", "BB", "B_HBP", "SH", "SB" },
			new[] { "OBP", "SLG", "RISP", "DP", "E" }, new[] { "ERA", "P_G", "W", "L", "WR" }, new[] { "HLD", "HLDP", "SV", "CG", "SHO" },
			new[] { "NBBW", "IP", "P_H", "P_HR", "SO" }, new[] { "P_BB", "P_HBP", "WP", "P_R", "ER" },
		};

		static void RegisterStatPages(GameObject popup)
		{
			for (int i = 0; i < statPages.Length; i++) {
				GameObject page = Child(popup, (i < 4 ? "Batter" : "Pitcher") + "/Page" + (i % 4 + 1));
				foreach (string stat in statPages[i]) Child(page, stat);
				page.SetActive(i % 4 == 0);
			}
		}

		/// <summary>The engine stand-in's placeholder prefab at its Resources path, with the components given.</summary>
		internal static GameObject Prefab(string path, params Type[] components)
		{
			GameObject go = Resources.Placeholder(path);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>The child at the path (the placeholder makes it), with the components given.</summary>
		static GameObject Child(GameObject parent, string path, params Type[] components)
		{
			GameObject child = parent.transform.Find(path).gameObject;
			foreach (Type c in components) child.AddComponent(c);
			return child;
		}
	}
}
