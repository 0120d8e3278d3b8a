/*
 * Test component that requests the full product list on Start and logs each returned ID or the
 * failure message. Restore logs its outcome the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPPurchaseTesting : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		RequestProductList();
	}

	public void RequestProductList()
	{
		IAPManager.Instance.GetIAPProductList (IAPType.All, RequestProductComplete, RequestProductFailed);

	}

	public void RequestProductComplete(List<IAPProduct> _productList)
	{
		foreach(IAPProduct obj in _productList)
		{
			Debug.Log ("Requested Product : " + obj.productID);
		}
	}

	void RequestProductFailed (string _error)
	{
		Debug.Log ("Request Product Failed : " + _error);
	}

	public void Purchase (int _id)
	{
		Debug.Log ("Purchasing Item");
	}

	void PurchaseSuccessful (IAPProduct _product)
	{
		Debug.Log ("Purchase Successful : " + _product.productID);
	}

	void PurchaseFailed (string _error)
	{
		Debug.Log ("Purchase Failed : " + _error);
	}

	public void Restore ()
	{
		Debug.Log ("Restore Item");
		// No completion handler is given, so the end of a restore is not logged. Both purchase and
		// restore failures reach RestoreFailed.
		IAPManager.Instance.RestoreProduct (RestoreSuccessful, null, RestoreFailed);
	}

	void RestoreSuccessful (IAPProduct _product)
	{
		Debug.Log ("Restore Successful : " + _product.productID);
	}

	void RestoreFailed(string _error)
	{
		Debug.Log ("Restore Failed : " + _error);
	}
}
