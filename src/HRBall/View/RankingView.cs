using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// Ranking match screen: fetches the ranking overview from the server.
	/// </summary>
	public class RankingView : UIView
	{
		[SerializeField]
		private bool isCoinshop;

		private RankingOverview overview;

		/// <summary>
		/// Whether the ranking coin shop opens from this screen (set on the prefab).
		/// </summary>
		public bool IsCoinshop
		{
			get { return isCoinshop; }
		}

		/// <summary>
		/// isFromIngame is true when the screen is reached from the end of a ranking match.
		/// </summary>
		public void Show(bool isFromIngame)
		{
			SoundManager.Instance.PlayBgm(BgmKey);
			ShowLayer();
			UIManager.Instance.WaitForResponse<RankingOverview>(HttpApi.Call("GetRankingOverview"), o => overview = o);
		}
	}
}
