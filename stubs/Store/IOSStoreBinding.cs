// Stands in for the iOS store plugin's C# binding (IOSStoreBinding): billing answers unpaid. The
// store can make no purchases, loads no products and so never calls StoreManager back; the dialogs
// it would show are only logged. It returns StoreManager's own StoreProduct, so this folder is
// compiled with src (see src/HRBall.csproj).
using UnityEngine;

/// <summary>
/// Static calls into the iOS store.
/// </summary>
public static partial class IOSStoreBinding
{
	/// <summary>
	/// False: no purchase can be made here, so StoreManager.LoadStore loads nothing.
	/// </summary>
	public static bool CanMakeStorePurchases()
	{
		return false;
	}

	public static void LoadStore(string[] productIds) { }

	public static void LoadStoreProductsWithInfo(string[] productIds) { }

	public static void SetReceiptVerificationServer(string url) { }

	public static void AddObserver() { }

	/// <summary>
	/// No transaction is ever open here, so there is nothing to finish.
	/// </summary>
	public static void FinishTransaction(string transaction) { }

	/// <summary>
	/// Reads a product as the store sends it: "title|||description|||price|||productId".
	/// </summary>
	public static StoreProduct StringToProduct(string info)
	{
		string[] f = info.Split(new string[] { "|||" }, System.StringSplitOptions.None);
		return new StoreProduct(f[0], f[1], f[2], f[3]);
	}

	public static void ShowStoreSuccessDialog() { Debug.Log("[store] success dialog"); }

	public static void ShowStoreFailDialog() { Debug.Log("[store] fail dialog"); }

	public static void ShowStoreFailDialogWithResultMessage(string message) { Debug.Log("[store] fail dialog: " + message); }
}
