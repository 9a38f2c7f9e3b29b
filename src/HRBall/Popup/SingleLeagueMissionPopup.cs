using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
	/// <summary>
	/// The season's single league missions: each row shows its title, its reward and its progress;
	/// when the season has ended (isResult) a row also shows whether the mission was achieved.
	/// </summary>
	public class SingleLeagueMissionPopup : NGUIPopup
	{
		private bool isResult;

		public PopupState Open(List<SingleLeagueMissionProgress> missions, bool isResult)
		{
			this.isResult = isResult;
			Find<DataScrollPanel>("Mission/Scroll/Data").RenderItem = DrawMission;
			Find<DataHolder>("Mission/Scroll/Data").Data = missions;
			return ShowPopup();
		}

		private void DrawMission(GameObject go, object obj)
		{
			SingleLeagueMissionProgress mission = obj as SingleLeagueMissionProgress;
			go.Find<UILabel>("Title").text = mission.missionTitle;
			go.Find<UILabel>("Progress").text = string.Format("{0}/{1}", mission.currentValue, mission.targetValue);
			Item item = mission.reward.item;
			go.Find<UITexture>("Reward/Icon").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);
			go.Find<UILabel>("Reward/Name").Text("{0} x{1}", item.resourceInfo.itemNameJp, item.amount);
			go.Find("Clear").SetActive(isResult && mission.achieved);
		}
	}
}
