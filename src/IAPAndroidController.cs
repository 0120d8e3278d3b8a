/*
 * Android implementation of IAPController over the Google Play billing plugin. The constructor
 * initialises billing with the license key chosen by build version. OnEnable and OnDisable connect
 * the plugin's static events to private handlers, which build IAPProduct objects and raise the
 * base class callbacks. One inventory query serves both product listing and restore, and
 * isRestoreProcess decides which path a result takes. Products that IAPManager types as Gold are
 * consumed before completion is reported, while others complete at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPAndroidController : IAPController {

	/// <summary>
	/// Passed to GoogleIAB.init; which key is used depends on
	/// DataManager.Instance.JumpSmashVersion.
	/// </summary>
	public readonly string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	public readonly string talvirioPublicKey = "YOUR_GOOGLE_PLAY_TALVIRIO_LICENSE_KEY";
	
	bool isConsumable = false;

	/// <summary>
	/// Set by RestoreProduct; cleared by RequestProduct and by each restore result or failure.
	/// Routes the shared inventory success and failure events.
	/// </summary>
	bool isRestoreProcess = false;

	/// <summary>
	/// Starts true, so CanMakePayment reports true before any support event arrives;
	/// billingNotSupportedEvent turns it false.
	/// </summary>
	bool canMakePayment = true;

	/// <summary>
	/// Init runs from the constructor, so every instance begins billing setup as soon as it is
	/// created.
	/// </summary>
	public IAPAndroidController()
	{
		Init();
	}

	public override void Init()
	{
		if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO)
		{
			GoogleIAB.init(talvirioPublicKey);
		}
		else
		{
			GoogleIAB.init(publicKey);
		}
	}

	public override bool CanMakePayment()
	{
		return canMakePayment;
	}

	void OnAndroidBillingSupported()
	{
		canMakePayment = true;
	}

	void OnAndroidBillingNotSupported(string _error)
	{
		canMakePayment = false;
	}


	/// <summary>
	/// Leaves isRestoreProcess untouched, so if a restore is still pending, this query's result
	/// goes down the restore path.
	/// </summary>
	public override void RequestProductList(string[] _list)
	{
		for(int i = 0; i < _list.Length; i++)
		{
			Debug.Log("Requesting :" + _list[i]);
		}
		Debug.Log("Requesting Product List");

		GoogleIAB.queryInventory(_list);
	}

	public override void RequestProduct(string _item)
	{
		// Clears the restore flag so the result is treated as a product listing.
		isRestoreProcess = false;
		GoogleIAB.queryInventory(new string[] {_item});
	}

	void OnAndroidProductListReceived(List<GooglePurchase> _purchasedList, List<GoogleSkuInfo> _list)
	{
		if(!isRestoreProcess)
		{
			Debug.Log("IAPAndroidController Product List Received!");

			IAPProduct tempProductData = null;

			List<IAPProduct> tempProductList = new List<IAPProduct>();

			foreach (GoogleSkuInfo productData in _list)
			{
				Debug.Log("Retrieved List : " + productData.productId);
			}

			foreach(GoogleSkuInfo productData in _list) 
			{
				tempProductData = new IAPProduct();

				tempProductData.productID = productData.productId;
				tempProductData.title = productData.title;
				tempProductData.price = productData.price;
				tempProductData.description = productData.description;
				tempProductData.currencyCode = productData.priceCurrencyCode;
				// Symbol and country are the same fixed values for every product and are not taken
				// from the SKU info.
				tempProductData.currencySymbol = "$";
				tempProductData.countryCode = "SG";

				tempProductList.Add(tempProductData);

				Debug.Log(tempProductData.productID);
			}
			
			// Zero SKUs is reported as a failure rather than as an empty success.
			if(tempProductList.Count != 0)
			{
				if(OnRequestProductListCompleted != null)
				{
					OnRequestProductListCompleted(tempProductList);
				}
			}
			else
			{
				if(OnRequestProductListFailed != null)
				{
					OnRequestProductListFailed("Failed to Retrieve Product List");
				}
			}
		}
		else
		{
			Debug.Log("Restoring Product");
			
			// OnRestoreFinished fires before the purchases are replayed, so listeners receive it
			// ahead of the OnPurchaseCompleted calls that follow.
			if(OnRestoreFinished != null)
			{
				OnRestoreFinished();
			}

			isRestoreProcess = false;

			ProcessRestoreProductList(_purchasedList);
		}
	}

	public override void PurchaseProduct(string _id)
	{
		Debug.Log("Purchase Calling :" + _id);
		GoogleIAB.purchaseProduct(_id);
	}

	public void OnAndroidPurchaseSuccessful(GooglePurchase _transaction)
	{		
		Debug.Log("IAPAndroidController Purchase Successful!");
		
		IAPProduct tempProductData = new IAPProduct ();

		tempProductData.productID = _transaction.productId;

		// Type comes from IAPManager's table; an id missing there is only logged and raises no
		// callback, so the caller gets neither completion nor failure.
		ProductDetail tempProductDetail = IAPManager.Instance.GetIAPProductDetail(tempProductData.productID);

		if(tempProductDetail != null)
		{
			// Gold products are consumed first; OnAndroidConsumeSuccessful then reports
			// completion, so a Gold purchase completes only after consumption succeeds.
			if (tempProductDetail.Type == IAPType.Gold)
			{
				GoogleIAB.consumeProduct (_transaction.productId);
			}
			else
			{			
				if(OnPurchaseCompleted != null)
				{
					OnPurchaseCompleted(tempProductData);
				}
			}
		}
		else
		{
			Debug.Log("OnAndroidPurchaseSuccessful : TempProductDetail retrieve failed");
		}
	}

	public void OnAndroidConsumeSuccessful(GooglePurchase _transaction)
	{			
		Debug.Log("IAPAndroidController Consume Successful!");
		
		IAPProduct tempProductData = new IAPProduct ();
		tempProductData.productID = _transaction.productId;

		if(OnPurchaseCompleted != null)
		{
			OnPurchaseCompleted(tempProductData);
		}

	}

	/// <summary>
	/// A null list queries nothing and raises no callback.
	/// </summary>
	public override void RestoreProduct(string[] _list = null)
	{
		if(_list != null)
		{
			isRestoreProcess = true;
			GoogleIAB.queryInventory(_list);
		}
	}

	/// <summary>
	/// Replays non-Gold purchases as completions; for example, a list holding one Gold and one
	/// non-Gold purchase yields a single OnPurchaseCompleted.
	/// </summary>
	void ProcessRestoreProductList(List<GooglePurchase> _restoreList)
	{
		IAPProduct tempProductData = null;
		for(int i = 0; i < _restoreList.Count; i++)
		{
			tempProductData = new IAPProduct ();
			tempProductData.productID = _restoreList[i].productId;
			ProductDetail tempProductDetail = IAPManager.Instance.GetIAPProductDetail(tempProductData.productID);
			
			if(tempProductDetail != null)
			{
				if(tempProductDetail.Type != IAPType.Gold)
				{
					Debug.Log("Restoring Product : " + tempProductData.productID);
					OnPurchaseCompleted(tempProductData);
				}
			}
		}
	}

	void OnAndroidErrorFailed(string _error)
	{
		Debug.Log("IAPIOSController Error: " + _error);
	}

	/// <summary>
	/// The same failure event serves both paths; in restore mode it clears the flag and passes the
	/// raw error text on.
	/// </summary>
	void OnAndroidRequestProductFailed(string _error)
	{
		if(!isRestoreProcess)
		{
			if(OnRequestProductListFailed != null)
			{
				OnRequestProductListFailed("Unable request product list from App Store. " + _error);
			}
		}
		else
		{
			isRestoreProcess = false;

			if(OnRestoreFailed != null)
			{
				OnRestoreFailed(_error);
			}
		}
	}

	void OnAndroidPurchaseFailed(string _error, int _message)
	{
		// Response code 7 goes to OnPurchaseOwned; every other code goes to OnPurchaseFailed with
		// the error text appended.
		if(_message != 7)
		{
			if(OnPurchaseFailed != null)
			{
				OnPurchaseFailed("Purchase Unsuccessful. " + _error);
			}
		}
		else
		{
			if(OnPurchaseOwned != null)
			{
				OnPurchaseOwned("Purchase Owned : " + _error);
			}
		}
	}

	void OnAndroidPurchaseCanceled(string _error)
	{
		if(OnPurchaseCanceled != null)
		{
			OnPurchaseCanceled("Purchase Cancelled.");
		}
	}

	/// <summary>
	/// Consume failures appear to listeners as purchase failures, so a Gold purchase that fails
	/// here never completes.
	/// </summary>
	void OnAndroidConsumeFailed(string error){
		Debug.Log("Consume Error : " + error);
		if(OnPurchaseFailed != null)
		{
			OnPurchaseFailed("Consume Unsuccessful.");
		}
	}

	void OnAndroidRestoreFailed(string _error)
	{
		isRestoreProcess = false;
		if(OnRestoreFailed != null)
		{
			OnRestoreFailed("Restore Unsuccessful.");
		}
	}

	/// <summary>
	/// Subscriptions are to static plugin events, so every enabled instance receives every result;
	/// OnDisable removes the same eight handlers.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += OnAndroidBillingSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnAndroidProductListReceived;
		GoogleIABManager.purchaseSucceededEvent += OnAndroidPurchaseSuccessful;
		GoogleIABManager.consumePurchaseSucceededEvent += OnAndroidConsumeSuccessful;
		GoogleIABManager.billingNotSupportedEvent += OnAndroidBillingNotSupported;
		GoogleIABManager.queryInventoryFailedEvent += OnAndroidRequestProductFailed;
		GoogleIABManager.purchaseFailedEvent += OnAndroidPurchaseFailed;
		GoogleIABManager.consumePurchaseFailedEvent +=OnAndroidConsumeFailed;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= OnAndroidBillingSupported;
		GoogleIABManager.queryInventorySucceededEvent -= OnAndroidProductListReceived;
		GoogleIABManager.purchaseSucceededEvent -= OnAndroidPurchaseSuccessful;
		GoogleIABManager.consumePurchaseSucceededEvent -= OnAndroidConsumeSuccessful;
		GoogleIABManager.billingNotSupportedEvent -= OnAndroidBillingNotSupported;
		GoogleIABManager.queryInventoryFailedEvent -= OnAndroidRequestProductFailed;
		GoogleIABManager.purchaseFailedEvent -= OnAndroidPurchaseFailed;
		GoogleIABManager.consumePurchaseFailedEvent -=OnAndroidConsumeFailed;
	}
}
