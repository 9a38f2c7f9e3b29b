using System;
using HRBall.DataModel;
using UnityEngine;
using Valvador.Resource;
using Valvador.UI;

namespace HRBall.Popup {
	/// <summary>
	/// Shows the player or the item a mini game's result unlocked; onClose runs when it is closed (MiniGameView
	/// goes on to the result).
	/// </summary>
	public class MiniGameUnlockPopup : Valvador.NGUI.NGUIPopup
	{
		private Action onClose;

		public PopupState Open(PlayerOrigin origin, Action onClose) {
			this.onClose = onClose;
			ShowLayer();

			Find("Player").SetActive(true);
			Find("Item").SetActive(false);
			Find<UILabel>("Player/Name").text = origin.DisplayName;

			return this.state;
		}

		public PopupState Open(Item item, Action onClose) {
			this.onClose = onClose;
			ShowLayer();

			Find("Player").SetActive(false);
			Find("Item").SetActive(true);
			Find<UILabel>("Item/Name").text = item.resourceInfo.itemNameJp;
			Find<UITexture>("Item/Icon").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);

			return this.state;
		}

		protected override void OnResult(PopupResults result) {
			base.OnResult(result);

			if(onClose != null) {
				onClose();
			}
		}
	}
}
