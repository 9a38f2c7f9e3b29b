/*
 * Footer layer for the locker view; its one button returns to the inventory view on its player
 * list tab.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.View;
using HRBall.Common;

namespace HRBall.Layer
{
    public class InventoryLockerButtons : UILayer
    {
        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        //--Methodss
        public void OnClickInventoryBtn()
        {
            UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.PlayerList);
        }
    }
}
