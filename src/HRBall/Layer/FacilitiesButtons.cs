/*
 * Footer button layer whose handlers open the report popup, with a null argument, and the parts
 * inventory popup.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.Popup;
using HRBall.View;

namespace HRBall.Layer
{
    public class FacilitiesButtons : UILayer
    {
        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

		protected override void OnShow()
		{
		}

        //--Methodss
		public void OnClickReportBtn()
		{
			// Null is passed as the popup's only argument.
			Valvador.UI.UIManager.Instance.Popup<HRBall.Popup.TFReportPopup>().Open(null);
		}

		public void OnClickPartsInventoryBtn()
		{
			TFInventoryPopup.Open();
		}

		public void OnClickFriend()
		{
		}
    }
}
