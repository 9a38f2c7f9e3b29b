/*
 * Footer layer for the inventory. ShowLockerCount draws the locker badge. The locker button
 * requests the locked players, stores the "items" list and shows it in the InventoryLockerView.
 */
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using Valvador.Http;
using System.Collections;
using HRBall.View;
using HRBall.Common;
using Valvador.Data;
using System.Collections.Generic;

namespace HRBall.Layer
{
    public class InventoryButtons : UILayer
    {
		/// <summary>
		/// Replaced by each locker request with the latest list from the server.
		/// </summary>
		List<HRBall.DataModel.Player> inventoryLockerPlayers;

        //--Properties
        public override UILayerTypes LayerType
        {
            get { return UILayerTypes.Footer; }
        }

        //--Methodss
        public void OnClickLockerBtn()
        {
            StartCoroutine(GetPlayerLockerList());
        }

        public void ShowLockerCount(int count)
        {
            Find<UILabel>("LockerBtn/Badge/Label").text = count.ToString();
            // The label text is set on every call, but the badge is hidden at zero or less.
            Find("LockerBtn/Badge").SetActive(count > 0);
        }

        IEnumerator GetPlayerLockerList()
        {
            // The URL is the API base plus the path, and no parameters or headers are added.
            using (HttpRequest request = new HttpRequest(HttpApi.ApiUrl + "/inventory/locked-players"))
            {
                // Loading is cleared only after the request has been disposed.
                Loading = true;

                yield return request.Send();

                // The locker's players go to the locker view, which moves them into the inventory.
                inventoryLockerPlayers = request.DictPrm<List<HRBall.DataModel.Player>>("items");
                UIManager.Instance.View<InventoryLockerView>().Show(inventoryLockerPlayers);
            }

            Loading = false;
        }
    }
}
