using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Popup;
using UnityEngine;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>Moving players out of the locker: the popup counts the inventory before and after against the limit.</summary>
	[Collection("PlayerLoop")]
	public class LockerTests
	{
		static UILabel Label(Component parent, string path)
		{
			Transform at = parent.transform;
			foreach (string name in path.Split('/'))
			{
				var go = new GameObject(name);
				go.transform.parent = at;
				at = go.transform;
			}
			return at.gameObject.AddComponent<UILabel>();
		}

		[Fact]
		public void LockerToInventoryShowsTheCountsBeforeAndAfterTheMove()
		{
			PlayerLoop.Reset();
			PlayerPrefs.SetString("SoundState", "false");
			new GameObject("UI Root").AddComponent<UIManager>();
			CommonData.user = new User { maxPlayerLocker = 50 };
			CommonData.players = new List<Player>();
			for (int i = 1; i <= 30; i++) CommonData.players.Add(new Player { id = i });

			var popup = UIManager.Instance.PopupAdd<LockerToInventoryPopup>();
			if (popup.GetComponent<UIPanel>() == null) popup.gameObject.AddComponent<UIPanel>();
			UILabel before = Label(popup, "Before/Count"), after = Label(popup, "After/Count");
			popup.Open(5);

			Assert.Equal("25[00AEFFFF]/50", before.text);
			Assert.Equal("30[00AEFFFF]/50", after.text);
		}
	}
}
