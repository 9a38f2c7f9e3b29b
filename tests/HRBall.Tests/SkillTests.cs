using System.Text.Json.Nodes;
using GameServerStandIn;
using HRBall.DataModel;
using HRBall.Host;
using HRBall.Popup;
using HRBall.View;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Skills from the program's start: the menu's skill tab lists the server's sub skill books; a combine takes the
	/// grade's books and gold and gives the next grade the seed's result; the combine tutorial combines for free; a
	/// main skill slot of the big card opens the skill's info, its upgrade the material picker, whose refused call shows
	/// the server's reason and whose upgrade takes the material; the skill album lists the game data's skills.
	/// </summary>
	[Collection("PlayerLoop")]
	public class SkillTests
	{
		[Fact]
		public void TheSkillTabCombinesBooksOfAGrade()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickSkillBtn")) {
				Assert.True(start.RunUntil(() => Label(UIManager.Instance.CurrentView, "Skill/SkillData/GRADE1/Count") == "7"), string.Join("\n", start.Exceptions));
				IntroPlayer.Taps.AddRange(new[] { "--tap InventoryView.OnClickSkillBtn:GRADE1", "--tap InventoryView.OnClickSkillCombineBtn", "--tap SkillCombinePopup/CombineBtn" });
				Assert.True(start.RunUntil(() => CommonData.user.gold == 900), string.Join("\n", start.Exceptions));
				IntroPlayer.Taps.Add("--tap SkillCombinePopup.OnClickCancel");
				Assert.True(start.RunUntil(() => Label(UIManager.Instance.CurrentView, "Skill/SkillData/GRADE2/Count") == "4"), string.Join("\n", start.Exceptions));
				Assert.Equal("4", Label(UIManager.Instance.CurrentView, "Skill/SkillData/GRADE1/Count"));
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheMenusSkillAlbumListsTheGameDatasSkillsAndShowsAMainSkill()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickSkillAlbumBtn")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<SkillAlbumPopup>() != null && UIManager.Instance.FindPopup<SkillAlbumPopup>().IsActive), string.Join("\n", start.Exceptions));
				var skills = UIManager.Instance.FindPopup<SkillAlbumPopup>().Find<Valvador.Data.DataHolder>("MainSkill/Scroll/Data").Data as System.Collections.Generic.List<MainSkillAlbum>;
				Assert.Equal(CommonData.propertyData.mainSkillPropertyData.Keys, skills.ConvertAll(s => s.mainSkillId));
				// The main skill's tap: its name and its increase per grade (the seed's skill 1: 1 to 6).
				IntroPlayer.Taps.Add("--tap SkillAlbumPopup/MainSkill/Scroll/Data/ItemPrefab-0");
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<SkillAlbumMainSkillPopup>()?.IsActive == true), string.Join("\n", start.Exceptions));
				var skill = UIManager.Instance.FindPopup<SkillAlbumMainSkillPopup>();
				Assert.Equal(I18nUtils.GetMainSkillName(1), skill.Find<UILabel>("Title").text);
				Assert.Equal(new[] { "1", "6" }, new[] { skill.Find<UILabel>("Value/0/Label").text, skill.Find<UILabel>("Value/5/Label").text });
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void TheCombineTutorialCombinesWithoutGoldAndEnds()
		{
			using (var start = new ProgramStart("--tap CommonButtons.OnClickMenuBtn", "--tap MenuButtonPopup.OnClickSkillBtn")) {
				GameServer.Current.State["user"]["ttg"] = new JsonArray("COMBINE_SUB_SKILL_BOOK");
				Assert.True(start.RunUntil(() => Label(UIManager.Instance.CurrentView, "Skill/SkillData/GRADE1/Count") == "7"), string.Join("\n", start.Exceptions));
				Assert.Contains(TutorialTrigger.COMBINE_SUB_SKILL_BOOK, CommonData.user.tutorialTriggers);
				IntroPlayer.Taps.AddRange(new[] { "--tap InventoryView.OnClickSkillBtn:GRADE1", "--tap InventoryView.OnClickSkillCombineBtn", "--tap SkillCombinePopup/CombineBtn" });
				Assert.True(start.RunUntil(() => !CommonData.user.tutorialTriggers.Contains(TutorialTrigger.COMBINE_SUB_SKILL_BOOK)), string.Join("\n", start.Exceptions));
				Assert.Equal(1000, CommonData.user.gold);
				IntroPlayer.Taps.Add("--tap SkillCombinePopup.OnClickCancel");
				Assert.True(start.RunUntil(() => Label(UIManager.Instance.CurrentView, "Skill/SkillData/GRADE2/Count") == "4"), string.Join("\n", start.Exceptions));
				Assert.Empty(start.Exceptions);
			}
		}

		[Fact]
		public void AMainSkillSlotShowsTheSkillAndItsUpgradeTakesTheMaterial()
		{
			using (var start = new ProgramStart("--tap LobbyButtons.OnClickInventory")) {
				Assert.True(start.RunUntil(() => UIManager.Instance.CurrentView is InventoryView), string.Join("\n", start.Exceptions));
				UIManager.Instance.Popup<PlayerBigCardPopup>().Open(CommonData.FindPlayer(1)); // the card's long press
				IntroPlayer.Taps.AddRange(new[] { "--tap PlayerBigCardPopup/Back/Info/MainSkill/Slot_0", "--tap MainSkillInfoPopup/UpgradeBtn" });
				Assert.True(start.RunUntil(() => UIManager.Instance.FindPopup<MainSkillMaterialPopup>() != null), string.Join("\n", start.Exceptions));
				Assert.Equal(MainSkillGrade.COPPER.ToLocalizedString(), UIManager.Instance.FindPopup<MainSkillInfoPopup>().Find<UILabel>("Grade").text);

				// Refused for want of gold: the server's reason shows and no gauge runs; then the upgrade goes through.
				var popup = UIManager.Instance.FindPopup<MainSkillMaterialPopup>();
				GameServer.Current.State["refusals"]["POST /api/player/skill/enhance"] = JsonNode.Parse("{\"cod\":400,\"msg\":\"not_enough_gold\",\"eac\":\"NONE\"}");
				popup.Find<Components.PlayerCardList>("inventoryList").SelectPlayer(23);
				Assert.Single(popup.Find<Components.PlayerCardList>("inventoryList").Selections);
				IntroPlayer.Taps.Add("--tap MainSkillMaterialPopup/Frame/DecisionBtn");
				Assert.True(start.RunUntil(() => MessageShows("common_notEnoughGoldDesc_popup_text01")), string.Join("\n", start.Exceptions));
				GameServer.Current.State["refusals"].AsObject().Clear();
				IntroPlayer.Taps.Add("--tap MessagePopup.OnClickOK");
				start.RunUntil(() => false, 4);
				Assert.Single(popup.Find<Components.PlayerCardList>("inventoryList").Selections); // no gauge ran to clear it
				popup.Find<Components.PlayerCardList>("inventoryList").ClearSelection(); // picked again, the decision is on again
				popup.Find<Components.PlayerCardList>("inventoryList").SelectPlayer(23);
				IntroPlayer.Taps.Add("--tap MainSkillMaterialPopup/Frame/DecisionBtn");
				Assert.True(start.RunUntil(() => CommonData.FindPlayer(23) == null), string.Join("\n", start.Exceptions));
				Assert.Equal(40, CommonData.FindPlayer(1).mainSkills[0].exp);
				Assert.Equal(800, CommonData.user.gold);
				Assert.Empty(start.Exceptions);
			}
		}

		static bool MessageShows(string text)
		{
			var message = UIManager.Instance.FindPopup<MessagePopup>();
			return message != null && message.IsActive && System.Array.Exists(message.GetComponentsInChildren<UILabel>(true), l => l.text == text);
		}

		static string Label(UILayer layer, string path)
		{
			return layer is InventoryView ? layer.Find<UILabel>(path).text : null;
		}
	}
}
