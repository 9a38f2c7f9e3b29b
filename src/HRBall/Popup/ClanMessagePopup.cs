using System.Collections.Generic;
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
	/// <summary>
	/// The clan message board: one row per message (writer and text); opened after a post, the posted
	/// message is scrolled into view.
	/// </summary>
	public class ClanMessagePopup : NGUIPopup
	{
		public PopupState Open(List<ClanMessage> messages)
		{
			ShowPopup();
			Find<DataHolder>("List/Scroll/Data").Data = messages;
			return state;
		}

		public PopupState Open(List<ClanMessage> messages, long messageId)
		{
			Open(messages);
			Find<DataScrollPanel>("List/Scroll/Data").EnsureItemVisible(messages.FindIndex(m => m.id == messageId));
			return state;
		}

		protected override void OnFirstShow()
		{
			Find<DataScrollPanel>("List/Scroll/Data").RenderItem = DrawMessage;
		}

		void DrawMessage(GameObject go, object value)
		{
			ClanMessage message = value as ClanMessage;
			go.Find<UILabel>("Name").text = message.registeredUserName;
			go.Find<UILabel>("Message").text = message.message;
		}
	}
}
