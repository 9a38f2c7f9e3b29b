/*
 * Places a bubble with a daily reward's name and amount next to the tapped attendance item,
 * reading the reward from that item's DataHolder. With a null item it only shows the layer.
 */
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using Valvador.Data;

namespace HRBall.Popup
{
	public class AttendanceDetailPopup : NGUIPopup
	{
		public AttendanceDetailPopup() : base()
		{
		}

		public void Open(float sizeX, GameObject go)
		{
			if (go != null)
			{
				DailyAttendanceReward dailyAttendanceReward = go.GetComponent<DataHolder>().Data as DailyAttendanceReward;
				string blank = dailyAttendanceReward.itemType == "ASSET" ? " " : " x";
				Find<UILabel>("Label").text = dailyAttendanceReward.resourceInfo.itemNameJp + blank + dailyAttendanceReward.amount;
				Find<Transform>("Arrow").localPosition = new Vector2(go.transform.localPosition.x, go.Find<Transform>("Today").localPosition.y);
				Vector2 today = go.Find<Transform>("Today").position;

				Find<Transform>("Label").position = today;
				Find<Transform>("Arrow").position = today;

				Vector2 localPosition = Find<Transform>("Label").localPosition;
				float lx = Find<UISprite>("Label/Frame").leftAnchor.absolute;
				float ly = Find<UISprite>("Label/Frame").topAnchor.absolute;

				// sizeX is the middle column position computed by AttendancePopup. Items left of
				// it pivot the label on its left edge and offset it by the frame's left anchor,
				// items right of it mirror that, and a middle item is centered. In all three cases
				// the label is offset by the top anchor.
				if (go.transform.localPosition.x < sizeX)
				{
					Find<UILabel>("Label").pivot = UIWidget.Pivot.Left;
					Find<Transform>("Label").localPosition = new Vector2(localPosition.x + lx, localPosition.y + ly);
				}
				else if (go.transform.localPosition.x > sizeX)
				{
					Find<UILabel>("Label").pivot = UIWidget.Pivot.Right;
					Find<Transform>("Label").localPosition = new Vector2(localPosition.x - lx, localPosition.y + ly);
				}
				else
				{
					Find<UILabel>("Label").pivot = UIWidget.Pivot.Center;
					Find<Transform>("Label").localPosition = new Vector2(localPosition.x, localPosition.y + ly);
				}
			}
			ShowLayer();
		}
	}
}
