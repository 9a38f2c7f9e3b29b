/*
 * Footer button layer that opens the training status popup and shows or hides its badge.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.View;

namespace HRBall.Layer
{
	public class FriendButtons : UILayer
	{
		//--Properties
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Footer; }
		}
		
		//--Methods
		
		public void OnClickTrainingBtn()
		{
			HRBall.Popup.TrainingStatusPopup.Open();
		}


		public void DrawBadge(bool isBadge)
		{
			Find("TrainingStatus/Badge").SetActive(isBadge);
		}
	}
}
