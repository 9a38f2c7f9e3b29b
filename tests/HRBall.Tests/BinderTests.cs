using System.Reflection;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>Valvador.NGUI binders showing data-tree values on NGUI widgets.</summary>
	[Collection("PlayerLoop")]
	public class BinderTests
	{
		public class Root
		{
			public Team team;
		}

		public class Team
		{
			public string name;
			public int level;
		}

		[Fact]
		public void LabelBinderShowsTheTeamAndFollowsItsChanges()
		{
			PlayerLoop.Reset();
			var data = new GameObject("DataSource");
			data.SetActive(false);
			var source = data.AddComponent<DataSource>();
			typeof(DataSource).GetField("typeName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(source, typeof(Root).AssemblyQualifiedName);
			data.SetActive(true);
			source.SetDataValue("/team", new Team { name = "Hawks", level = 3 });

			var go = new GameObject("TeamName");
			go.SetActive(false);
			var label = go.AddComponent<UILabel>();
			var binder = go.AddComponent<LabelBinder>();
			var text = new FormattedStringDataBinding { DataPaths = new[] { "/team/name", "/team/level" }, Format = "{0} Lv.{1}" };
			typeof(LabelBinder).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(binder, text);
			go.SetActive(true);
			Assert.Equal("Hawks Lv.3", label.text);

			source.SetDataValue("/team/level", 4);
			PlayerLoop.Step();
			Assert.Equal("Hawks Lv.4", label.text);
		}
	}
}
