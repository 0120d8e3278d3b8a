/*
 * iOS store controller. In debug builds it answers list and purchase requests from the base
 * class's sample data; in release builds it reports no payment capability and only logs requests.
 * The private OnIOS methods forward failures to the shared delegates with fixed messages and
 * discard the error text they receive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPIOSController :IAPController
{
    public IAPIOSController() : base()
    {
    }

    public override void Init ()
    {
    }

    public override bool CanMakePayment()
    {
        // Release builds return false, so IAPManager reports "Cannot Make Payment" and
        // PurchaseProduct here is never reached.
        if (Debug.isDebugBuild)
        {
            return true;
        }

        return false;
    }

    public override void RequestProductList (string[] _list)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log ("Debug Request Product List");
            ReceiveDebugProductList(_list);
        }
        else
        {
            Debug.Log ("Requesting Product List");
            return;
        }
    }

    public override void RequestProduct (string _item)
    {

    }

    public override void PurchaseProduct (string _id)
    {
        if (Debug.isDebugBuild)
        {
            PurchaseDebugProduct(_id);
        }
        else
        {
            Debug.Log("Purchase Calling");
            return;
        }
    }

	public override void RestoreProduct (string[] _restoreList = null)
	{
	}
    
    #region Message From Native iOS

    /// <summary>
    /// The OnIOS methods check for a null delegate before invoking it, so they do nothing when the
    /// current request attached no handler.
    /// </summary>
    public void OnIOSRestoreFinished()
    {
        Debug.Log ("Restore Finished");

        if(OnRestoreFinished != null)
            OnRestoreFinished();
    }
    
    /// <summary>
    /// This only logs; no delegate is raised for this error.
    /// </summary>
    private void OnIOSErrorFailed(String _error)
    {
        Debug.Log ("IAPIOSController Error: " + _error);
    }

	private void OnIOSRequestProductFailed (string _error)
	{
		if(OnRequestProductListFailed != null)
		    OnRequestProductListFailed("Unable request product list from App Store.");
	}

    private void OnIOSPurchaseFailed(string _error)
    {
		if (OnPurchaseFailed != null)
		{
			OnPurchaseFailed("Purchase Unsuccessful.");
		}
    }

    private void OnIOSPurchaseCanceled(string _error)
    {
        if (OnPurchaseCanceled != null)
        {
            OnPurchaseCanceled("Purchase Cancelled.");
        }
    }

	private void OnIOSRestoreFailed (string _error)
	{
		if (OnRestoreFailed != null)
		{
			OnRestoreFailed("Restore Unsuccessful.");
		}
	}
    
    #endregion
}
