/*
 * Lists the daily attendance rewards. The static Open requests attendance data over HTTP and opens
 * the popup with the response. The instance Open stores the data and clears the selection,
 * OnFirstShow hooks the scroll panel's item creation and render callbacks once, and each show
 * refreshes the header and list. Tapping an item's reward toggles a highlight and the
 * AttendanceDetailPopup bubble, and that bubble is also closed whenever this popup returns a
 * result.
 */
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.Http;
using Valvador.Resource;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace HRBall.Popup
{
	public class AttendancePopup : NGUIPopup
	{
		private DailyAttendanceRewards dailyAttendanceRewards;
		private GameObject seletedItem;

		public AttendancePopup() : base()
		{
		}

		public static void GetAttendance(Action<DailyAttendanceRewards> onResponse)
		{
			UIManager.Instance.WaitForResponse<DailyAttendanceRewards>(HttpApi.GetAttendance(), onResponse);
		}
					
		public static void Open()
		{
			GetAttendance(res => {
				UIManager.Instance.Popup<AttendancePopup>().Open(res);
			});
		}
		
		public Valvador.UI.PopupState Open(DailyAttendanceRewards dailyAttendanceRewards)
		{
			this.dailyAttendanceRewards = dailyAttendanceRewards;
			seletedItem = null;
			
			return ShowPopup();
		}
				
		protected override void OnFirstShow()
		{
			Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = OnCreateDetailBtn;
			Find<DataScrollPanel>("List/Scroll/Data").RenderItem = DrawAttendance;
		}
		
		protected override void OnShow()
		{
			Init();
		}

		protected override void OnResult(PopupResults result)
		{
			UIManager.Instance.Popup<AttendanceDetailPopup>().Close();
			base.OnResult(result);
		}

		private void Init()
		{
			// List.Find yields null when no entry's day equals todayReward, so the rewards must
			// include today's day before the labels below read from it.
			DailyAttendanceReward dailyAttendanceReward = dailyAttendanceRewards.rewards.Find(p => {
				return p.day == dailyAttendanceRewards.todayReward;
			});
			string blank = dailyAttendanceReward.itemType == "ASSET" ? " " : " x";

			Find<UILabel>("Title").text = Localization.Get("daily_popup_title01");
			Find<UILabel>("Now").text = string.Format(Localization.Get("daily_popup_text02"), dailyAttendanceRewards.todayReward);
			Find<UILabel>("Reward").text = dailyAttendanceReward.resourceInfo.itemNameJp + blank + dailyAttendanceReward.amount;
			// AttendanceDetailPopup later reads a single DailyAttendanceReward back from each
			// item's DataHolder.
			Find<DataHolder>("List/Scroll/Data").Data = dailyAttendanceRewards.rewards;
		}
				
		private void OnCreateDetailBtn(GameObject go)
		{
			EventDelegate.Add(go.Find<UIButton>("Reward").onClick, () => {
				OnClickDetailBtn(go);
			});
		}

		private void OnClickDetailBtn(GameObject go)
		{
			Vector2 size = Find<UIPanel>("List/Scroll").GetViewSize();
			Vector2 offset = this.Find<DataScrollPanel>("List/Scroll/Data").ItemSize + this.Find<DataScrollPanel>("List/Scroll/Data").ItemSpace;
			// Half the visible width, rounded down to whole item strides. For example, a 700-wide
			// view with a 120 stride gives 700/120/2 = 2.9, truncated to 2, so sizeX is 240.
			float sizeX = (int)(size.x / offset.x / 2) * offset.x;

			// Tapping the selected item again deselects it and closes the bubble. Tapping a
			// different item moves the highlight and reopens the bubble there.
			if (seletedItem != null)
			{
				if (seletedItem == go)
				{
					seletedItem.Find("Selected").SetActive(false);
					seletedItem = null;
					UIManager.Instance.Popup<AttendanceDetailPopup>().Close();
				}
				else
				{
					seletedItem.Find("Selected").SetActive(false);
					go.Find("Selected").SetActive(true);
					seletedItem = go;
					UIManager.Instance.Popup<AttendanceDetailPopup>().Open(sizeX, go);
				}
			}
			else
			{
				seletedItem = go;
				seletedItem.Find("Selected").SetActive(true);
				UIManager.Instance.Popup<AttendanceDetailPopup>().Open(sizeX, go);
			}
		}

		private void DrawAttendance(GameObject go, object value)
		{
			DailyAttendanceReward dailyAttendanceReward = value as DailyAttendanceReward;

			// Rendering clears the highlight, and only today's day gets the effects. Days after
			// todayReward use the off sprites, a different blue for the number and an icon at
			// alpha 125 of 255. With todayReward 3, days 1 to 3 use the on style and day 4 onward
			// the off style.
			go.Find("Selected").SetActive(false);
			go.Find<EffectManager>("Today").Set(dailyAttendanceRewards.todayReward == dailyAttendanceReward.day);
			go.Find<EffectManager>("Reward").Set(dailyAttendanceRewards.todayReward == dailyAttendanceReward.day);
			go.Find<UISprite>("Today").spriteName = dailyAttendanceRewards.todayReward < dailyAttendanceReward.day ? "textbar_arrow_off" : "textbar_arrow_on";
			go.Find<UILabel>("Today/Label").text = dailyAttendanceReward.day.ToString();
			go.Find<UILabel>("Today/Label").color = dailyAttendanceRewards.todayReward < dailyAttendanceReward.day ? new Color32(000, 174, 255, 255) : new Color32(000, 210, 255, 255);
			go.Find<UISprite>("Reward").spriteName = dailyAttendanceRewards.todayReward < dailyAttendanceReward.day ? "com_item_bg_02" : "com_item_bg_01";
			go.Find<UITexture>("Reward/Icon").color = dailyAttendanceRewards.todayReward < dailyAttendanceReward.day ? new Color32(255, 255, 255, 125) : new Color32(255, 255, 255, 255);

			// The icon comes from the local item resources when present; otherwise it is loaded
			// from the reward's image URL.
			Texture texture = ResourceLoader.Instance.LoadFrom<Texture>("item", dailyAttendanceReward.resourceInfo.imageSmallFileName);
			if (texture != null)
			{
				go.Find<UITexture>("Reward/Icon").mainTexture = texture;
			}
			else
			{
				NGUIUtils.Load(go.Find<UITexture>("Reward/Icon"), dailyAttendanceReward.resourceInfo.imageSmallUrl, false);
			}
		}
	}
}
