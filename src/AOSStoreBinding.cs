/*
 * Forwards store actions by method name to the StoreManager singleton's HrbActivity: a purchase
 * with product id and token, and a check for already-purchased items.
 */
using Valvador;
using UnityEngine;

public class AOSStoreBinding
{
  public static void PurchaseProduct(string productId, string token)
  {
    Debug.LogWarning("Purchase-------------------");
    SingletonMonoBehaviour<StoreManager>.Instance.HrbActivity.Call("PurchaseGoogleIAP", productId, token);
  }

  public static void CheckRetryItem()
  {
    Debug.LogWarning("CheckRetry-------------------");
    SingletonMonoBehaviour<StoreManager>.Instance.HrbActivity.Call("AlreadyPurchaseItems");
  }
}
