/*
 * Defines the store-controller base that IAPManager drives. Platform subclasses implement the
 * payment check, list request, purchase and restore, and report back by invoking the public
 * delegate fields. Handlers are attached through the Add methods and cleared in bulk before each
 * new request. In debug builds subclasses can answer from ReceiveDebugProductList and
 * PurchaseDebugProduct, which build results for four known product IDs and invoke the success
 * delegates within the same call. SerializeDebugXML writes a sample iOS catalogue in the shape
 * IAPManager loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class IAPController : MonoBehaviour
{
	/// <summary>
	/// These callbacks are raised by subclasses. Because they are public fields, other code can
	/// also assign or invoke them directly.
	/// </summary>
	public Action<List<IAPProduct>> OnRequestProductListCompleted;
	public Action<string> OnRequestProductListFailed;
	public Action<IAPProduct> OnPurchaseCompleted;
	public Action<string> OnPurchaseFailed;
	public Action<string> OnPurchaseOwned;
	public Action<string> OnPurchaseCanceled;
	public Action<string> OnRestoreFailed;
	public Action OnRestoreFinished;
	
	public abstract void Init();
	public abstract bool CanMakePayment ();
	public abstract void RequestProductList (string[] _list);
	public abstract void RequestProduct (string _item);
	public abstract void PurchaseProduct (string _id);
	public abstract void RestoreProduct (string[] _list = null);
	#region IAPC Listener Events

	/// <summary>
	/// Removing before adding keeps a handler from being registered twice. Removing a delegate that
	/// is not attached leaves the list unchanged, so repeated calls with the same method still fire
	/// it once. Null handlers are ignored, and the other Add methods follow the same pattern.
	/// </summary>
	public void AddRequestProductListSuccessfulEvent (Action<List<IAPProduct>> _handler)
	{
		if(_handler != null)
		{
			OnRequestProductListCompleted-= _handler;
			OnRequestProductListCompleted+= _handler;
		}
	}

	public void AddRequestProductListFailedEvent (Action<string> _handler)
	{
		if(_handler != null)
		{
			OnRequestProductListFailed-= _handler;
			OnRequestProductListFailed+= _handler;
		}
	}

	public void AddPurchaseSuccessfulEvent (Action<IAPProduct> _handler)
	{
		if(_handler != null)
		{
			OnPurchaseCompleted-= _handler;
			OnPurchaseCompleted+= _handler;
		}
	}

	public void AddPurchaseFailedEvent (Action<string> _handler)
	{
		if(_handler != null)
		{
			OnPurchaseFailed-= _handler;
			OnPurchaseFailed+= _handler;
		}
	}

	public void AddPurchaseOwnedEvent (Action<string> _handler)
	{
		if(_handler != null)
		{
			OnPurchaseOwned-= _handler;
			OnPurchaseOwned+= _handler;
		}
	}

	public void AddPurchaseCanceledEvent (Action<string> _handler)
	{
		if(_handler != null)
		{
			OnPurchaseCanceled-= _handler;
			OnPurchaseCanceled+= _handler;
		}
	}

	public void AddRestoreFailedEvent (Action<string> _handler)
	{
		if (_handler != null)
		{
			OnRestoreFailed-= _handler;
			OnRestoreFailed+= _handler;
		}
	}

	public void AddRestoreFinishedEvent (Action _handler)
	{
		if (_handler != null)
		{
			OnRestoreFinished-= _handler;
			OnRestoreFinished+= _handler;
		}
	}

	/// <summary>
	/// Sets the listed delegates to null. IAPManager calls this at the start of each request,
	/// before attaching that request's handlers.
	/// </summary>
	public void RemoveAllEventHander ()
	{
		OnRequestProductListCompleted		= null;
		OnRequestProductListFailed			= null;
		OnPurchaseCompleted					= null;
		OnPurchaseFailed					= null;
		OnPurchaseCanceled					= null;
		OnRestoreFailed						= null;
		OnRestoreFinished					= null;
	}

	#endregion

	/// <summary>
	/// Builds a sample price list without any store. Each requested ID that matches one of the four
	/// cases becomes a product with a fixed USD price, and any other ID is skipped. For example,
	/// {"jumpsmash15.fullgame", "x"} yields one product priced "USD 4.99". _list must not be null,
	/// because its Length is read directly.
	/// </summary>
	public void ReceiveDebugProductList(string[] _list)
	{
		List <IAPProduct> iapProductList = new List<IAPProduct>();

		for (int i = 0; i < _list.Length; i++)
		{
			IAPProduct newProduct = new IAPProduct();

			switch (_list [i])
			{
			case "jumpsmash15.fullgame":
				newProduct.productID 				= "jumpsmash15.fullgame";
				newProduct.price 					= "USD 4.99";
				newProduct.title 					= "Full Game";
				newProduct.currencySymbol 			= "USD";
				newProduct.description 				= "Full Game";
				iapProductList.Add(newProduct);
				break;
			case "jumpsmash15.jsgold1500":
				newProduct.productID 				= "jumpsmash15.jscoin1500";
				newProduct.price 					= "USD 9.99";
				newProduct.title 					= "JS Gold 1500";
				newProduct.currencySymbol 			= "USD";
				newProduct.description 				= "JS Gold 1500";
				iapProductList.Add(newProduct);
				break;
			case "jumpsmash15.jsgold2000":
				newProduct.productID 				= "jumpsmash15.jscoin2000";
				newProduct.price 					= "USD 19.99";
				newProduct.title 					= "JS Gold 2000";
				newProduct.currencySymbol 			= "USD";
				newProduct.description 				= "JS Gold 2000";
				iapProductList.Add(newProduct);
				break;
			case "jumpsmash15.jsgold4500":
				newProduct.productID 				= "jumpsmash15.jscoin4500";
				newProduct.price 					= "USD 29.99";
				newProduct.title 					= "JS Gold 4500";
				newProduct.currencySymbol 			= "USD";
				newProduct.description 				= "JS Gold 4500";
				iapProductList.Add(newProduct);
				break;
			}
		}


		// This is invoked without a null check, so a completion handler must already be attached.
		OnRequestProductListCompleted (iapProductList);
	}
	
	/// <summary>
	/// Simulates a successful purchase. Only the four known IDs are copied into productID; any
	/// other ID still reaches OnPurchaseCompleted, with productID left null. A completion handler
	/// must be attached before the call.
	/// </summary>
	public void PurchaseDebugProduct(string _id)
	{
		IAPProduct obj = new IAPProduct();

		switch (_id)
		{
		case "jumpsmash15.fullgame":
			obj.productID	= _id;
			break;
		case "jumpsmash15.jsgold1500":
			obj.productID	= _id;
			break;
		case "jumpsmash15.jsgold2000":
			obj.productID	= _id;
			break;
		case "jumpsmash15.jsgold4500":
			obj.productID	= _id;
			break;
		}

		OnPurchaseCompleted(obj);
	}

	public void SerializeDebugXML()
    {
		// Builds one "ios" entry whose items carry the Ids "1" to "4".
		// IAPManager.GetProductIdentifierById matches these strings against the number passed to
		// PurchaseProduct, so 2 selects "jumpsmash15.jsgold1500" when this catalogue is the one
		// loaded.
		IAPProductContainer list = new IAPProductContainer();
        
		Product iosProductList = new Product();
		iosProductList.platform = "ios";        

        ProductDetail obj1 = new ProductDetail();
        obj1.Id = "1";
        obj1.ProductId = "jumpsmash15.fullgame";
        obj1.Type = IAPType.FullGame;
        iosProductList.productIDList.Add(obj1);

		ProductDetail obj2 = new ProductDetail();
		obj2.Id = "2";
		obj2.ProductId = "jumpsmash15.jsgold1500";
		obj2.Type = IAPType.Gold;
		iosProductList.productIDList.Add(obj2);

		ProductDetail obj3 = new ProductDetail();
		obj3.Id = "3";
		obj3.ProductId = "jumpsmash15.jsgold2000";
		obj3.Type = IAPType.Gold;
		iosProductList.productIDList.Add(obj3);

		ProductDetail obj4 = new ProductDetail();
		obj4.Id = "4";
		obj4.ProductId = "jumpsmash15.jsgold4500";
		obj4.Type = IAPType.Gold;
		iosProductList.productIDList.Add(obj4);

		list.AddProduct(iosProductList);

		XMLController.SaveXML<IAPProductContainer> ("IAPList.xml", list);
        
        Debug.Log("Serialized XML for IAP Product");
    }
}
