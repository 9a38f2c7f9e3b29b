/*
 * Lists players whose friend training was revoked. Open stores the friend list and shows the
 * popup, OnShow binds only the REVOKED entries to the scroll panel, and DrawFailList renders each
 * row from that friend's training player.
 */
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using System.Collections.Generic;
using UnityEngine;
			
namespace HRBall.Popup
{
	public class TFTrainingFailPopup : NGUIPopup
	{
		List<Friend> failList;

		public PopupState Open(List<Friend> revokedFriends)
		{
			SoundManager.Instance.PlaySoundByKey("SHOW_TF_FAIL_TRAINING");
			failList = revokedFriends;
			ShowLayer();
			return state;
		}
		
		protected override void OnFirstShow()
		{
			Find<DataScrollPanel>("PlayerList/Scroll/Data").RenderItem = DrawFailList;
		}

		protected override void OnShow()
		{
			Find<DataHolder>("PlayerList/Scroll/Data").Data = failList.FindAll(p => p.relation == FriendRelation.REVOKED);
		}

		void DrawFailList(GameObject go, object value)
		{
			Friend friend = value as Friend;
			
			Player player = new Player();
			
			player = CommonData.FindPlayer(friend.trainingPlayerId);
			// Forces NORMAL status on the looked-up player before binding it to the row's
			// DataHolder.
			player.status = PlayerStatus.NORMAL;
			
			UIUtils.Find(go, "Player").GetComponent<DataHolder>().Data = player;
		}
	}
}
