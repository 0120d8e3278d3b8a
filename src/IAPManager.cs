/*
 * Lazily created singleton that survives scene loads. It chooses the platform store controller,
 * loads the matching product catalogue from an XML resource, and routes list, purchase and restore
 * requests to that controller. Controller, catalogue and platform name are static and are filled
 * once, on the first Instance access. Each request clears the controller's delegates, attaches the
 * caller's handlers, then calls the controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour
{
    private static IAPManager instance = null;
    private static IAPController iapController;
    private static List<ProductDetail> productDetailList;
    public static List<IAPProduct> iapProductList;

    private static bool isRetrievedProductList = false;
    private static string iapPlatform = string.Empty;

    public static IAPManager Instance
    {
		get
		{
			if (instance == null)
			{
			    // AddComponent runs Awake at once, which keeps the object across scene loads.
			    // instance must be set before InitIAPController because that method reads
			    // instance.gameObject. The controller is chosen before the list loads because
			    // InitIAPProductList filters by the iapPlatform value it sets.
			    GameObject obj = new GameObject ("~IAPManager");
			    obj.AddComponent<IAPManager> ();

			    instance = obj.GetComponent<IAPManager> ();
			    instance.InitIAPController ();
				instance.InitIAPProductList ();
			}

			return instance;
        }
	}
    	
	#region MonoBehaviour Events

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}

	void Start()
	{
    }

    #endregion

    #region Code Initialization

    private void InitIAPController()
    {
		// Any platform other than iPhone, including the editor, gets the Android controller and
		// the "android" catalogue.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			iapPlatform = "android";
			iapController = instance.gameObject.AddComponent<IAPAndroidController>();
			break;

		case RuntimePlatform.IPhonePlayer:
			iapPlatform = "ios";
			iapController = instance.gameObject.AddComponent<IAPIOSController>();
			break;

		default:
			iapPlatform = "android";
			iapController = instance.gameObject.AddComponent<IAPAndroidController>();
			break;
		}
    }

	private void InitIAPProductList()
	{
		IAPProductContainer list = new IAPProductContainer ();
		productDetailList = new List<ProductDetail> ();

		// If the resource fails to load, productDetailList stays empty. If several Product entries
		// share the platform, the last one read wins.
		list = XMLController.LoadByResources<IAPProductContainer> ("XML/IAPList");

        if (list != null)
        {
            foreach (var products in list.productList)
            {
                if (products.platform == iapPlatform)
                {
                    productDetailList = products.productIDList;
                }
            }
        }
	}
    #endregion

    #region Custom Methods

    /// <summary>
    /// Scans the whole list, so with duplicate ProductId values the last match is returned. Returns
    /// null when nothing matches.
    /// </summary>
    public ProductDetail GetIAPProductDetail(string _productID)
    {
        ProductDetail productDetail = null;

        for (int i = 0; i < productDetailList.Count; i++)
        {
            if (productDetailList [i].ProductId == _productID)
            {
                productDetail = productDetailList [i];
            }
        }

        return productDetail;
    }

	public void GetIAPProductList (IAPType _type, Action<List<IAPProduct>> _successEvent, Action<string> _failedEvent)
	{
		string[] result = null;
		iapController.RemoveAllEventHander ();


		// Handlers are attached only as a pair. If either is null, neither is attached and an
		// error is logged, but the request is still sent.
		if (_successEvent != null && _failedEvent != null)
		{
			AddReceiveProductListSuccessfulEvent (_successEvent);
			AddReceiveProductListFailedEvent (_failedEvent);
		}
		else
		{
			Debug.LogError ("IAPManager INFO: please add the call back function to SUCCESS and FAILED event into GetIAPProductList");
		}


        if (productDetailList.Count > 0)
        {
			List<string> productList = new List<string> ();

            for (int i = 0; i < productDetailList.Count; i++)
            {
				// IAPType.All takes every item; any other type keeps only matching items. For
				// example, Gold with the sample catalogue gives the three gold IDs.
				if (_type == IAPType.All)
				{
					productList.Add (productDetailList [i].ProductId);
				}
				else if (productDetailList [i].Type == _type)
				{
                    Debug.Log("Product type :" + productDetailList[i].Type);
					productList.Add (productDetailList [i].ProductId);
				}
    		}

			result = productList.ToArray ();
        }
        else
        {
            Debug.Log("The Request List is null");      
        }

		// result is still null here when the catalogue is empty.
		iapController.RequestProductList (result);
	}

    public void PurchaseProduct (int _id, Action<IAPProduct> _successEvent, Action<string> _failedEvent, Action<string> _ownedEvent = null)
    {
		string req = GetProductIdentifierById (_id);
		iapController.RemoveAllEventHander ();

		if (_successEvent != null && _failedEvent != null)
		{
			AddPurchaseSuccessfulEvent (_successEvent);
			AddPurchaseFailedEvent (_failedEvent);
			// The failed handler also receives cancellations, so callers see a cancel as a failure
			// carrying the controller's cancel message.
			AddPurchaseCancelEvent (_failedEvent);

			if (_ownedEvent != null)
			{
				AddPurchaseOwnedEvent (_ownedEvent);
			}
		}
		else
		{
			Debug.LogError ("IAPManager INFO: please add the call back function to SUCCESS and FAILED event into PurchaseProduct");
		}

		// An unknown id gives string.Empty, which is reported as "Item not found!" through the
		// failure delegate without contacting the store.
		if (req != string.Empty)
		{
			if (iapController.CanMakePayment ())
			{
				iapController.PurchaseProduct (req);
			}
			else
			{
				iapController.OnPurchaseFailed ("Cannot Make Payment");
			}
		}
		else
		{
			iapController.OnPurchaseFailed ("Item not found!");
		}
    }
    
    public void RestoreProduct (Action<IAPProduct> _successEvent, Action _completedEvent, Action<string> _failedEvent, string[] _restoreList = null)
    {
		iapController.RemoveAllEventHander ();

		if (_successEvent != null && _failedEvent != null)
		{
			AddPurchaseSuccessfulEvent (_successEvent);

			// The completion handler is optional; AddRestoreFinishedEvent filters out a null one.
			// The failed handler covers both purchase and restore failures.
			AddRestoreFinishedEvent (_completedEvent);
			AddPurchaseFailedEvent (_failedEvent);
			AddRestoreFailedEvent (_failedEvent);
		}

		if (_restoreList != null)
		{
			iapController.RestoreProduct (_restoreList);
		}
		else
		{
			iapController.RestoreProduct (null);
		}
    }

    #endregion

    #region Internal Code

    /// <summary>
    /// Compares against the decimal text of _id, so 2 finds an Item whose Id is "2" but not one
    /// written "02". Returns string.Empty when nothing matches; with duplicate Ids, the last one
    /// wins.
    /// </summary>
    public string GetProductIdentifierById(int _id)
    {
        string id = _id.ToString();
		string result = string.Empty;

		foreach (ProductDetail detail in productDetailList)
		{
			if (detail.Id == id)
			{
				result = detail.ProductId;
			}
		}

		return result;
	}
    #endregion

    #region Event Add Listener
	/// <summary>
	/// These wrappers skip null handlers and use the controller's remove-then-add methods, so a
	/// repeated handler is not attached twice.
	/// </summary>
	private void AddReceiveProductListSuccessfulEvent (Action<List<IAPProduct>> _handler)
	{
		if(_handler != null)
			iapController.AddRequestProductListSuccessfulEvent (_handler);
	}
    
    private void AddReceiveProductListFailedEvent (Action<string> _handler)
    {
		if(_handler != null)
			iapController.AddRequestProductListFailedEvent (_handler);
	}

	private void AddPurchaseSuccessfulEvent (Action<IAPProduct> _handler)
	{
        if (_handler != null)
			iapController.AddPurchaseSuccessfulEvent (_handler);
	}

    private void AddPurchaseCancelEvent (Action<string> _handler)
    {
        if (_handler != null)
			iapController.AddPurchaseCanceledEvent (_handler);
	}

	private void AddPurchaseOwnedEvent (Action<string> _handler)
	{
		if (_handler != null)
			iapController.AddPurchaseOwnedEvent (_handler);
	}

    private void AddPurchaseFailedEvent (Action<string> _handler)
    {
		if(_handler != null)
			iapController.AddPurchaseFailedEvent (_handler);
	}

	private void AddRestoreFinishedEvent (Action _handler)
	{
		if(_handler != null)
			iapController.AddRestoreFinishedEvent (_handler);
	}

	private void AddRestoreFailedEvent (Action<string> _handler)
	{
		if (_handler != null)
			iapController.AddRestoreFailedEvent (_handler);
    }
    
    #endregion
}
