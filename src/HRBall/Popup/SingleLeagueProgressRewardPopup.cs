/*
 * Shows a reward popup for one item by loading its large image into the "Item" texture and its
 * name and amount into the "Name" label, then displaying it.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Resource;
using Valvador.NGUI;
using UnityEngine;

namespace HRBall.Popup {
	public class SingleLeagueProgressRewardPopup : NGUIPopup {
		public SingleLeagueProgressRewardPopup () {
		}
		public void Open (Item rewardItem) {
			Find<UITexture>("Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", rewardItem.resourceInfo.imageBigFileName);
			// "ASSET" items put the amount after a space, and other items use an "x" count, e.g.
			// amount 3 gives "name x3".
			Find<UILabel>("Name").text = rewardItem.itemType == "ASSET" ?
					string.Format("{0} {1}", rewardItem.resourceInfo.itemNameJp, rewardItem.amount) :
					string.Format("{0} x{1}", rewardItem.resourceInfo.itemNameJp, rewardItem.amount);
			ShowPopup();
		}
	}
}
