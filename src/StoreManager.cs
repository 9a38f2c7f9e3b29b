/*
 * Runs in-app purchases and their server confirmation on iOS and Android. Native store callbacks
 * deliver purchase data as delimited strings: '/' and '~' on iOS, "|||" on Android. Each purchase
 * becomes a dictionary and goes to the game server through PurchaseHrb for a single purchase, or
 * RetryPurchaseHrb for repairs. Android receipts, and iOS receipts from CallbackProvideContent,
 * are first written to PlayerPrefs as "||"-joined entries, and CheckIncompletedReceipt resends the
 * current user's saved entries later. The isPurchasing flag is shared by all paths: StartPurchase
 * sets it, and failures and finished server calls clear it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Valvador;
using Valvador.UI;
using Valvador.Http;
using Valvador.LitJson;

using HRBall.DataModel;
using HRBall.Common;
using HRBall.Popup;

/// <summary>
/// The singleton lives across scene loads, and InitStore runs once at awake.
/// </summary>
public class StoreManager : SingletonMonoBehaviour<StoreManager>
{
	bool bInitObserver = false;
	bool isStoreLoaded = false;
	bool isPurchasing = false;

	public bool Purchasing
	{
		set { isPurchasing = value; }
		get { return isPurchasing; }
	}

	/// <summary>
	/// Of the two delegates, only onPurchaseFail is invoked, from OnErrorPurchase.
	/// </summary>
	public delegate void onPurchaseSuccessDelegate(string productId, string purchaseData, string dataSignature);
	public delegate void onPurchaseFailDelegate(string msg);

	public string receiptServer = "https://buy.itunes.apple.com/verifyReceipt";
	private onPurchaseSuccessDelegate onPurchaseSuccess;
	private onPurchaseFailDelegate onPurchaseFail;

	private AndroidJavaObject activity = null;

	public Product purchaseProduct = null;

	/// <summary>
	/// Filled one product at a time by CallbackReceiveProductInfo and never cleared, so loading the
	/// store again appends the products a second time.
	/// </summary>
	List<StoreProduct> iosProducts = new List<StoreProduct>();
	
	private string productID;
	private string retryMessage = string.Empty;
	
	/// <summary>
	/// PlayerPrefs key holding a JSON list of saved receipt strings, each "userId||a||b||c".
	/// </summary>
	private string receiptSaveKey = "PurchaseReceipt";
	private Action OnFinishIncomplete;

	public void StartPurchase(Product purchaseProduct)
	{
		isPurchasing = true;

		this.purchaseProduct = purchaseProduct;
	}

	/// <summary>
	/// Starts the payment of a product: the purchase is marked, and the store (the Android activity's billing) is
	/// asked for the product's store id for the user; it answers through OnCompletePurchase or OnErrorPurchase.
	/// </summary>
	public void OnPayment(Product purchaseProduct)
	{
		StartPurchase(purchaseProduct);
		AOSStoreBinding.PurchaseProduct(purchaseProduct.iapProductId, CommonData.user.id.ToString());
	}

	/// <summary>
	/// Clears only the product. The isPurchasing flag is left for the callbacks and server calls to
	/// reset.
	/// </summary>
	public void FinishPurchase()
	{
		purchaseProduct = null;
	}
	
	protected override void OnAwakeSingleton ()
	{
		DontDestroyOnLoad(this);
		
		InitStore();
	}

	public void InitDelegate(onPurchaseSuccessDelegate onSuccess, onPurchaseFailDelegate onFail)
	{
		onPurchaseSuccess = onSuccess;
		onPurchaseFail = onFail;
	}

	public void RemoveDelegate()
	{
		onPurchaseSuccess = null;
		onPurchaseFail = null;
	}
	
	/// <summary>
	/// AttachCurrentThread runs on every platform, but the current activity is read from
	/// UnityPlayer only on Android.
	/// </summary>
	void InitStore()
	{
		isStoreLoaded = false;
		AndroidJNI.AttachCurrentThread();
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			Instance.activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	public bool IsInitObserver()
	{
		return bInitObserver;
	}

	public void SetInitObserver()
	{
		bInitObserver = true;
	}

	/// <summary>
	/// Runs only when the device can make store purchases. The observer is added unless
	/// SetInitObserver was called earlier, and this method never sets that flag itself.
	/// </summary>
	public void LoadStore()
	{
		if (IOSStoreBinding.CanMakeStorePurchases ())
		{
			IOSStoreBinding.LoadStore (Constants.IOS_IAP_PRODUCT_ID);
		
			if (receiptServer != null)
			{
				Debug.Log ("Adding Server Verification " + receiptServer);
				IOSStoreBinding.SetReceiptVerificationServer (receiptServer.ToString ());
			}
			
			if (!Instance.IsInitObserver())
			{
				IOSStoreBinding.AddObserver();
			}
		}
		
	}

	/// <summary>
	/// After the store loads, product info is requested. Each product then arrives separately
	/// through CallbackReceiveProductInfo.
	/// </summary>
	public void CallbackStoreLoadedSuccessfully (string empty)
	{
		Debug.Log ("Store Successfully to loaded");
		
		IOSStoreBinding.LoadStoreProductsWithInfo (Constants.IOS_IAP_PRODUCT_ID);
		
		isStoreLoaded = true;
	}
	
	public void CallbackStoreLoadFailed (string empty)
	{
		Debug.LogWarning ("Store Failed to load");
	}

	public void CallbackReceiveProductInfo (string info)
	{
		StoreProduct product =IOSStoreBinding.StringToProduct (info);
		
		iosProducts.Add (product);
	}

	public void CallbackTransactionFailed (string empty)
	{
		isPurchasing = false;

		UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("currencyShop_buyError_text01"), false);
	}

	/// <summary>
	/// info is expected as "productId/transactionId/receipt". The exact text "Product Server
	/// Failed" and strings with fewer than three parts both just clear isPurchasing.
	/// </summary>
	public void CallbackProvideContent (string info)
	{
		if (info == "Product Server Failed")
		{
			isPurchasing = false;
			return;
		}

		string[] data = info.Split('/');

		if (data.Length < 3)
		{
			Debug.Log("ProductIdentifier : " + info);
			isPurchasing = false;
		}
		else
		{
			// The receipt is saved before the server call, so a copy stays in PlayerPrefs for
			// CheckIncompletedReceipt to resend.
			SavePurchaseReceipt(CommonData.user.id.ToString(), data[0], data[1], data[2]);
			Debug.Log("Purchase Succeeded " + info);

			Dictionary<string, string> dicData = new Dictionary<string, string>();
			dicData.Add("productId", data[0]);
			dicData.Add("transactionId", data[1]);
			dicData.Add("transactionReceipt", data[2]);
			StartCoroutine(PurchaseHrb(dicData));
		}
	}

	public void CallbackFinishTransaction(string empty)
	{
		if (empty == "Product Server Failed")
		{
			Debug.LogWarning ("FinishTransaction Fail");
		}
		else
		{
			UIManager.Instance.Popup<MessagePopup>().Open("Purchase Success", false);
		}
	}

	/// <summary>
	/// The finally block clears isPurchasing when the iterator completes or throws. A transport
	/// error shows a failure dialog and does not finish the store transaction.
	/// </summary>
	IEnumerator PurchaseHrb(Dictionary<string, string> receiptData)
	{
		try
		{
			using (HttpRequest request = new HttpRequest("POST", HttpApi.ApiUrl))
			{
				request.SetHeader ("api", "purchaseIap");
				request.SetHeader ("userId", CommonData.user.id.ToString());
				request.AddParam ("market", MarketType.IOS.ToString());
				// storeType is the tenth character of the product id, which needs an id of at
				// least ten characters. "abcdefghijk" gives "j".
				receiptData.Add ("storeType", receiptData["productId"] [9].ToString ());
				foreach (var pair in receiptData) request.AddParam(pair.Key, pair.Value);
					
				yield return request.Send();

				if (request.Error != null)
				{
					Debug.LogWarning("resposen is err : " + request.Error);
					IOSStoreBinding.ShowStoreFailDialog();
				}
				else
				{
						
					// 200 counts as success, and 202 shows the server's message as a failure.
					// FinishTransaction then rejoins the three parts with '/' for any status that
					// got a response.
					if (request.StatusCode == 200)
					{
						IOSStoreBinding.ShowStoreSuccessDialog();
					}
					else if (request.StatusCode == 202)
					{
						string msg = request.messageString;
						IOSStoreBinding.ShowStoreFailDialogWithResultMessage(msg);
					}
					else
					{
						IOSStoreBinding.ShowStoreFailDialog();
					}
						
					IOSStoreBinding.FinishTransaction(string.Join("/", new string[]{ receiptData["productId"], receiptData["transactionId"], receiptData["transactionReceipt"] }));

					isPurchasing = false;
				}
			}
		}
		finally
		{
			isPurchasing = false;
		}
	}

	/// <summary>
	/// An empty string means nothing to restore, so only the loading popup is closed. Otherwise
	/// entries are split on '~' and each on '/': "a/b/c~d/e/f" gives two dictionaries.
	/// </summary>
	public void CallbackRetryTransaction (string restoreData)
	{
		if (restoreData == string.Empty)
		{
			HRBallUIManager.Instance.LoadingPopup.Close();

			Debug.LogWarning("복구할 결제 오류 건이 없습니다.");
			return;
		}

		List<Dictionary< string, string >> receiptsData = new List<Dictionary< string, string >>();

		string[] restorePaymentInfos = restoreData.Split('~');

		Debug.Log ("--------restoreStartDoe");
		Debug.Log ("--------restorePaymentInfo Count : " + restorePaymentInfos.Length);
		for(int i = 0; i < restorePaymentInfos.Length; i++)
		{
			string[] data = restorePaymentInfos[i].Split('/');
			Dictionary< string, string > dicData = new Dictionary< string, string >();
			dicData.Add("productId", data[0]);
			dicData.Add("transactionId", data[1]);
			dicData.Add("transactionReceipt", data[2]);

			receiptsData.Add(dicData);

			Debug.Log (string.Format(
				"------RetryIAP Postdata : {0} // {1} // {2}", 
				data[0], data[1], data[2] ));
		}

		StartCoroutine(RetryPurchaseHrb(receiptsData));
	}

	/// <summary>
	/// Entries are sent from the end of the list toward the front. After each response that
	/// arrives, the entry then last in the list is finished with the store and removed.
	/// </summary>
	IEnumerator RetryPurchaseHrb(List< Dictionary< string, string >> receiptsData)
	{
		try
		{
			using (HttpRequest request = new HttpRequest("POST", HttpApi.ApiUrl))
			{
				request.SetHeader ("api", "repairPurchase");
				request.SetHeader ("userId", CommonData.user.id.ToString());
				
				List< IapPaymentRepairResult > iapPaymentRepairResults = new List<IapPaymentRepairResult>();

				int indexResend = receiptsData.Count - 1;
				for (int i = indexResend; i >= 0 ; i--)
				{
					Dictionary< string, string > receiptData = receiptsData[i];
					// One request object is reused and gets a new body for each entry, the market with it.
					request.AddParam ("market", MarketType.IOS.ToString());
					receiptData.Add ("storeType", receiptData["productId"] [9].ToString ());
					foreach (var pair in receiptData) request.AddParam(pair.Key, pair.Value);
					
					yield return request.Send();
					
					if (request.Error != null)
					{
						Debug.LogWarning("resposen is err : " + request.Error);
						IOSStoreBinding.ShowStoreFailDialog();
					}
					else
					{
						IapPaymentRepairResult iapPaymentResult = request.ResponseJson<IapPaymentRepairResult>();

						iapPaymentRepairResults.Add(iapPaymentResult);

						if (request.StatusCode == 200)
						{
							// resultStatus comes from the response JSON, not the HTTP status.
							// "202" and any number above 300, such as "301", show the server
							// message, while "200" shows nothing.
							string resultCode = iapPaymentResult.resultStatus;
							if (resultCode == "202")
							{
								IOSStoreBinding.ShowStoreFailDialogWithResultMessage(request.messageString);
							}
							else if (int.Parse(resultCode) > 300)
							{
								IOSStoreBinding.ShowStoreFailDialogWithResultMessage(request.messageString);
							}
						}
						else
						{
							IOSStoreBinding.ShowStoreFailDialog();
						}

						var lastItem = receiptsData[receiptsData.Count - 1];
						IOSStoreBinding.FinishTransaction(string.Join("/", new string[]{ lastItem["productId"], lastItem["transactionId"], lastItem["transactionReceipt"] }));
						receiptsData.RemoveAt(receiptsData.Count - 1);
					}
				}
			}
		}
		finally
		{
			isPurchasing = false;
		}
	}

	/// <summary>
	/// Copies the list into a new array, so callers can change the array without touching
	/// iosProducts.
	/// </summary>
	public StoreProduct[] ListProducts()
	{
		StoreProduct[] products = new StoreProduct[iosProducts.Count];
		for (int i = 0; i < iosProducts.Count; i++)
		{
			products [i] = iosProducts [i];
		}
		return products;
	}

	/// <summary>
	/// Lowercases each title but not name, then matches by substring. Every match overwrites the
	/// result, so the last match wins. With titles "Gem 100" and "Gem 1000", "gem 100" returns the
	/// second price. Returns an empty string when nothing matches.
	/// </summary>
	public string GetProductPriceByName (string name)
	{
		string title = string.Empty;
		
		StoreProduct[] products = ListProducts ();
		foreach (StoreProduct product in products)
		{
			string productItem = product.Title.ToLower ();
			Debug.Log ("Product title is: " + productItem);
			
			if (productItem.Contains (name))
			{
				title = product.Price.ToString ();
				
			}
		}
		
		return title;
	}		
	
	public AndroidJavaObject HrbActivity
	{
		get { return activity; }
	}

	/// <summary>
	/// Android delivers "productId|||signedData|||signature". The single receipt is wrapped in a
	/// list so it goes through the repair endpoint.
	/// </summary>
	private void OnBackgroundPurchase(string arg)
	{
		string[] args = arg.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);

		SavePurchaseReceipt(CommonData.user.id.ToString(), args[0], args[1], args[2]);

		List <Dictionary< string, string >> receiptsData = new List<Dictionary<string, string>>();
		Dictionary< string, string > dicData = new Dictionary<string, string>();
		dicData.Add("productId", args[0]);
		dicData.Add("signedData", args[1]);
		dicData.Add("signature", args[2]);
		receiptsData.Add(dicData);

		StartCoroutine(RetryPurchaseHrb(receiptsData));
	}

	//백그라운드 처리에서 에러 발생.
	private void OnBackgroundPurchaseError(string errorMessage)
	{
		Debug.LogWarning("C#------------OnBackgroundPurchaseError : " + errorMessage);

		isPurchasing = false;
	}

	private void OnBackgroundPurchaseClose()
	{
		isPurchasing = false;
	}

	/// <summary>
	/// Same three-part "|||" format as the background path. The receipt is saved first and then
	/// sent once through PurchaseHrb.
	/// </summary>
	private void OnCompletePurchase(string args)
	{
		string[] purachseArgs = args.Split (new string[]{"|||"}, StringSplitOptions.RemoveEmptyEntries);
		
		SavePurchaseReceipt(CommonData.user.id.ToString(), purachseArgs[0], purachseArgs[1], purachseArgs[2]);

		Debug.Log("Purchase Succeeded " + args);

		Dictionary<string, string> dicData = new Dictionary<string, string>();
		dicData.Add("productId", purachseArgs[0]);
		dicData.Add("signedData", purachseArgs[1]);
		dicData.Add("signature", purachseArgs[2]);
		StartCoroutine(PurchaseHrb(dicData));
	}

	/// <summary>
	/// The fail delegate runs before the flag is cleared and the localized error popup opens.
	/// </summary>
	private void OnErrorPurchase(string errorMessage)
	{
		if (onPurchaseFail != null)
			onPurchaseFail(errorMessage);

		isPurchasing = false;

		UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("currencyShop_buyError_text01"), false);
	}


	// AOS 백그라운드 에러 결제건 처리 부분.
	private void RetryGooglePurchase(string args)
	{
		string[] purachaseArgs = args.Split (new string[]{"|||"}, StringSplitOptions.RemoveEmptyEntries);
		SavePurchaseReceipt(CommonData.user.id.ToString(), purachaseArgs[0], purachaseArgs[1], purachaseArgs[2]);

		List< Dictionary< string, string >> receiptsData = new List<System.Collections.Generic.Dictionary<string, string>>();
		Dictionary<string, string> dicData = new System.Collections.Generic.Dictionary<string, string>();
		dicData.Add("productId", purachaseArgs[0]);
		dicData.Add("signedData", purachaseArgs[1]);
		dicData.Add("signature", purachaseArgs[2]);
		receiptsData.Add(dicData);
		
		StartCoroutine(RetryPurchaseHrb(receiptsData));
	}
	
	
	//onDestroy는 월드가 unload되면 파괴될 수 있으니 제작하지 않기로 한다.
	void Dispose()
	{
		if (activity != null)
		{
			activity.Dispose();
		}
	}

	/// <summary>
	/// Builds one entry such as "42||p||t||r" for user 42. Missing or unparsable JSON, whether it
	/// throws or yields null, starts an empty list. An identical entry is not added twice.
	/// </summary>
	private void SavePurchaseReceipt(string userId, string a, string b, string c)
	{
		string data = string.Join("||", new string[] { userId, a, b, c });
		string savedReceiptJson = PlayerPrefs.GetString(receiptSaveKey, string.Empty);

		List<string> savedReceipt = null;
		try
		{
			savedReceipt = JsonMapper.ToObject<List<string>>(savedReceiptJson);
		}
		catch
		{
			savedReceipt = null;
		}
		
		if (savedReceipt == null) savedReceipt = new List<string>();
		if (!savedReceipt.Contains(data))
		{
			savedReceipt.Add(data);
		}

		PlayerPrefs.SetString(receiptSaveKey, JsonMapper.ToJson(savedReceipt));
		PlayerPrefs.Save();

		Debug.LogWarning("SavePurchaseReceipt " + data);
	}

	/// <summary>
	/// Rebuilds the same "||"-joined entry and removes it from the saved list if present, then
	/// writes the list back.
	/// </summary>
	private void RemovePurchaseReceipt(string userId, string a, string b, string c)
	{
		string data = string.Join("||", new string[] { userId, a, b, c });
		string savedReceiptJson = PlayerPrefs.GetString(receiptSaveKey, string.Empty);
		
		List<string> savedReceipt = null;
		try
		{
			savedReceipt = JsonMapper.ToObject<List<string>>(savedReceiptJson);
		}
		catch
		{
			savedReceipt = null;
		}
		
		if (savedReceipt == null) savedReceipt = new List<string>();
		if (savedReceipt.Contains(data))
		{
			savedReceipt.Remove(data);
		}
		
		PlayerPrefs.SetString(receiptSaveKey, JsonMapper.ToJson(savedReceipt));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saved entries are split on "||" into userId and three fields. The fields are always mapped
	/// to productId, signedData and signature, and only the current user's entries are resent. If
	/// nothing is saved, or nothing belongs to this user, the callback runs at once and is cleared.
	/// </summary>
	public void CheckIncompletedReceipt(Action OnFinishIncomplete)
	{
		this.OnFinishIncomplete = OnFinishIncomplete;
		string savedReceiptJson = PlayerPrefs.GetString(receiptSaveKey, string.Empty);
		
		List<string> savedReceipt = null;
		try
		{
			savedReceipt = JsonMapper.ToObject<List<string>>(savedReceiptJson);
		}
		catch
		{
			savedReceipt = null;
		}

		if (savedReceipt != null && savedReceipt.Count > 0)
		{
			List<Dictionary<string, string>> receiptDatas = new List<Dictionary<string, string>>();
			for (int i = 0; i < savedReceipt.Count; i++)
			{
				string rData = savedReceipt[i];
				var splited = rData.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

				Dictionary<string, string> dicData = new Dictionary<string, string>();
				dicData.Add("productId", splited[1]);
				dicData.Add("signedData", splited[2]);
				dicData.Add("signature", splited[3]);

				if (splited[0] == CommonData.user.id.ToString())
				{
					receiptDatas.Add(dicData);
				}
			}

			if (receiptDatas.Count > 0)
			{
				StartCoroutine(RetryPurchaseHrb(receiptDatas));
			}
			else
			{
				if (this.OnFinishIncomplete != null)
					this.OnFinishIncomplete();
				this.OnFinishIncomplete = null;
			}
		}
		else
		{
			this.OnFinishIncomplete();
			this.OnFinishIncomplete = null;
		}
		
	}
}

/// <summary>
/// Holds product info from the store, fixed at construction and exposed read-only. The price is
/// kept as a string.
/// </summary>
public class StoreProduct
{
	private string _title;
	public string Title
	{
		get { return _title; }
	}

	private string _description;
	public string Description
	{
		get { return _description; }
	}
	
	private string _price;
	public string Price
	{
		get { return _price; }
	}
	
	private string _productId;
	public string ProductIdentifier
	{
		get { return _productId; }
	}
	
	public StoreProduct (string title, string description, string price, string productId)
	{
		_title = title;
		_description = description;
		_price = price;
		_productId = productId;
	}
}
