/*
 * Popup for a player's in-game assessment points. Open runs SetInfo, then ShowLayer, and returns
 * the popup state. SetBatterInfo and SetPitcherInfo blank the Total label and every stat row under
 * the Batter or Pitcher node.
 */
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;
using Valvador.NGUI;

namespace HRBall.Popup {
	public class InGameAssessmentPopup : NGUIPopup {

		public InGameAssessmentPopup() {

		}

		public PopupState Open() {
			SetInfo();
			ShowLayer();
			return state;
		}

		void SetInfo() {

		}

		void SetBatterInfo() {
			Find<UILabel>("Batter/Total").text = string.Empty;

			SetPointInfo(this.Find("Batter/hr"));
			SetPointInfo(this.Find("Batter/1b"));
			SetPointInfo(this.Find("Batter/2b"));
			SetPointInfo(this.Find("Batter/3b"));
			SetPointInfo(this.Find("Batter/bb"));
			SetPointInfo(this.Find("Batter/sh"));
			SetPointInfo(this.Find("Batter/sf"));
			SetPointInfo(this.Find("Batter/pb"));
			SetPointInfo(this.Find("Batter/dp"));
			SetPointInfo(this.Find("Batter/rbi"));
		}

		void SetPitcherInfo() {
			Find<UILabel>("Pitcher/Total").text = string.Empty;

			SetPointInfo(this.Find("Pitcher/so"));
			SetPointInfo(this.Find("Pitcher/pb"));
			SetPointInfo(this.Find("Pitcher/dp"));
			SetPointInfo(this.Find("Pitcher/bb"));
			SetPointInfo(this.Find("Pitcher/hbp"));
			SetPointInfo(this.Find("Pitcher/sh"));
			SetPointInfo(this.Find("Pitcher/sf"));
			SetPointInfo(this.Find("Pitcher/r"));
		}

		/// <summary>
		/// Each stat row must have UILabel children named Point, Count and AcquirePoint; all three
		/// are emptied.
		/// </summary>
		void SetPointInfo(GameObject go) {
			go.Find<UILabel>("Point").text= string.Empty;
			go.Find<UILabel>("Count").text = string.Empty;
			go.Find<UILabel>("AcquirePoint").text = string.Empty;
		}
	}
}
