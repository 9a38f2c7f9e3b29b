using Valvador.UI;
using UnityEngine;
using HRBall.Popup;


namespace HRBall.View
{
	/// <summary>
	/// 事件卡测试UIView
	/// </summary>
	public class TestEventCardView : UIView
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public TestEventCardView() : base()
		{
		}

		/// <summary>
		/// 显示事件卡测试UIView
		/// </summary>
		public void Show()
		{
			// The view's layer is shown first, then the growth event card test popup opens over
			// it.
			ShowLayer();

			UIManager.Instance.Popup<GrowthEventCardPopup>().Open(new HRBall.DataModel.GrowthLeagueGameResult(), null);
		}
	}
}
