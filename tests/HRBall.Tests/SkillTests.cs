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
	/// the server's reason and whose upgrade takes the material.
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

		static string Label(UILayer layer, string path)
		{
			return layer is InventoryView ? layer.Find<UILabel>(path).text : null;
		}
	}
}
