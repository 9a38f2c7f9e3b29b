/*
 * Builds bare data sources and inactive GameObjects to check two NGUI binders: a label whose
 * formatted text follows two data paths, and a grid that lays out one cell per item of a bound
 * list. Each object is configured while inactive and then activated, and later data changes reach
 * the widgets only after a player loop step.
 */
using System.Collections.Generic;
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
			public List<Team> teams;
		}

		public class Team
		{
			public string name;
			public int level;
		}

		/// <summary>
		/// The binders' settings are private instance fields, so they are written by reflection
		/// before the object is activated.
		/// </summary>
		static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		static DataSource MakeSource()
		{
			// Resetting the loop first keeps the new source from inheriting frames or objects left
			// by earlier tests in the collection.
			PlayerLoop.Reset();
			return DataSourceTests.CreateDataSource(typeof(Root).AssemblyQualifiedName);
		}

		[Fact]
		public void LabelBinderShowsTheTeamAndFollowsItsChanges()
		{
			var source = MakeSource();
			source.SetDataValue("/team", new Team { name = "Hawks", level = 3 });

			var go = new GameObject("TeamName");
			go.SetActive(false);
			var label = go.AddComponent<UILabel>();
			var binder = go.AddComponent<LabelBinder>();
			var text = new FormattedStringDataBinding { DataPaths = new[] { "/team/name", "/team/level" }, Format = "{0} Lv.{1}" };
			SetField(binder, "text", text);
			// Activation alone binds and formats the label, which is why it reads "Hawks Lv.3"
			// with no step.
			go.SetActive(true);
			Assert.Equal("Hawks Lv.3", label.text);

			source.SetDataValue("/team/level", 4);
			// The change to /team/level is shown only after a step, which turns "Lv.3" into
			// "Lv.4".
			PlayerLoop.Step();
			Assert.Equal("Hawks Lv.4", label.text);
		}

		[Fact]
		public void DataGridPanelLaysOutACellPerListItem()
		{
			var source = MakeSource();
			source.SetDataValue("/teams", new List<Team> { new Team { name = "A" }, new Team { name = "B" }, new Team { name = "C" } });
			var cell = new GameObject("Cell");
			cell.SetActive(false);

			var go = new GameObject("Teams");
			go.SetActive(false);
			var grid = go.AddComponent<UIGrid>();
			grid.cellWidth = 100f;
			grid.cellHeight = 50f;
			// With two per line, item i goes to column i % 2 and row i / 2: child 1 is at (100,
			// 0), child 2 at (0, -50) and child 3 at (100, -50).
			grid.maxPerLine = 2;
			SetField(go.AddComponent<DataBinder>(), "dataPath", "/teams");
			go.AddComponent<DataGridPanel>().ItemPrefab = cell;
			go.SetActive(true);
			PlayerLoop.Step();

			Assert.Equal(3, go.transform.childCount);
			Assert.Equal(new Vector3(100f, 0f, 0f), go.transform.GetChild(1).localPosition);
			Assert.Equal(new Vector3(0f, -50f, 0f), go.transform.GetChild(2).localPosition);

			// Replacing the whole list with four items adds one cell rather than leaving three.
			source.SetDataValue("/teams", new List<Team> { new Team { name = "A" }, new Team { name = "B" }, new Team { name = "C" }, new Team { name = "D" } });
			PlayerLoop.Step();
			Assert.Equal(4, go.transform.childCount);
			Assert.Equal(new Vector3(100f, -50f, 0f), go.transform.GetChild(3).localPosition);
		}
	}
}
