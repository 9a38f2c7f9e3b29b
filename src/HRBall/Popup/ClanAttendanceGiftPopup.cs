/*
 * Shows the clan attendance gift popup, first putting a texture loaded from the item resources
 * onto its Icon.
 */
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;
using Valvador.Resource;
using UnityEngine;
using Valvador;

namespace HRBall.Popup
{
	public class ClanAttendanceGiftPopup : NGUIPopup
	{
		public PopupState Open()
		{
			var texture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture> ("item", "CUBE_66001");
			// On a null load the Icon keeps its current texture.
			if(texture != null) this.Find<UITexture> ("Icon").mainTexture = texture;
			
			return this.ShowPopup ();
		}
	}
}
