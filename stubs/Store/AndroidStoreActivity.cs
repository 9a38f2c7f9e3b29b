// Stands in for the store part of the game's Android activity (UnityPlayer's currentActivity), which
// AOSStoreBinding calls through StoreManager.HrbActivity: Google Play billing can't be had here, so it holds
// no purchase to retry and answers every purchase unpaid, as the activity answers a failed one (StoreManager's
// OnErrorPurchase, a frame later). A desktop player's StoreManager takes no activity (InitStore asks for one on
// Android only), so each loaded scene hands this one to it.
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidStoreActivity : AndroidJavaObject
{
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Install()
	{
		SceneManager.sceneLoaded += (scene, mode) => {
			typeof(StoreManager).GetField("activity", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(StoreManager.Instance, new AndroidStoreActivity());
		};
	}

	public AndroidStoreActivity() : base("com.unity3d.player.UnityPlayer") { }

	/// <summary>
	/// "AlreadyPurchaseItems": there is no purchase to retry, so nothing is sent back. "PurchaseGoogleIAP": unpaid.
	/// </summary>
	public override void Call(string methodName, params object[] args)
	{
		Debug.Log("[store] " + methodName);
		if (methodName == "PurchaseGoogleIAP") {
			StoreManager.Instance.StartCoroutine(Answer("OnErrorPurchase", "billing unavailable"));
		}
	}

	static IEnumerator Answer(string method, string message)
	{
		yield return null;
		StoreManager.Instance.SendMessage(method, message);
	}
}
