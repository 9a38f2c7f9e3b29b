/*
 * Footer button layer whose two handlers open the lineup view or the inventory view.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.View;
using Valvador.Data;

namespace HRBall.Layer
{
    public class AchievementButtons : UILayer
    {
        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        //--Methodss
        public void OnClickLineup()
        {
            LineupView.ShowLineup();
        }

        public void OnClickInventory()
        {
            // The inventory always opens on its player list tab.
            UIManager.Instance.View<InventoryView>().Show(InventoryView.InventoryTabs.PlayerList);
        }
    }
}
