/*
 * Shared footer layer with buttons for home, the gacha view and the menu popup. Badge state takes
 * two calls: GetBadgeData stores the gacha event flag, and DrawBadge applies it along with the
 * free gacha flag. GetBadgeData must come first for the event badge to be current.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.View;
using Valvador.Data;

namespace HRBall.Layer
{
    public class CommonButtons : UILayer
    {
        /// <summary>
        /// Read only by DrawBadge; it stays false until GetBadgeData sets it.
        /// </summary>
        private bool isgachaEvent;

        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        public void GetBadgeData(bool isgachaEvent)
        {
            this.isgachaEvent = isgachaEvent;
        }

        public void DrawBadge(bool ableFreeGacha)
        {
            Find("Gacha/EventBadge").SetActive(isgachaEvent);
            Find("Gacha/FreeBadge").SetActive(ableFreeGacha);
        }
        

        //--Methodss
        public void OnClickHome()
        {
            HRBallUIManager.Instance.GoToHome();
        }

        public void OnClickGacha()
        {
            UIManager.Instance.View<GachaView>().Show();
        }

		public void OnClickMenuBtn()
		{
            HRBall.Popup.MenuButtonPopup.Open();
		}
    }
}
