/*
 * Stand-in for the Android in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
 * GoogleSkuInfo). The store is a billing service and is not rebuilt: the requests go to
 * GoogleIAB.billingService, whose answers come back as GoogleIABManager's events on the next
 * frame, as the plug-in's do. The stand-in's own service answers unpaid: the products are listed,
 * the account owns none and every purchase fails as not paid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId { get; set; }
}

public class GoogleSkuInfo
{
    public string title { get; set; }
    public string price { get; set; }
    public string description { get; set; }
    public string productId { get; set; }
    public string priceCurrencyCode { get; set; }
}

/// <summary>The device's billing service behind the plug-in. This one is never paid.</summary>
public class GoogleBillingService
{
    /// <summary>Google's response code for a purchase the user did not pay for.</summary>
    public const int RESULT_USER_CANCELED = 1;

    /// <summary>The purchase the user paid for, or null when the user did not pay.</summary>
    public virtual GooglePurchase Pay(string productId)
    {
        return null;
    }

    /// <summary>The purchases the account owns.</summary>
    public virtual List<GooglePurchase> OwnedPurchases()
    {
        return new List<GooglePurchase>();
    }

    /// <summary>Uses up an owned purchase; false when the account does not own it.</summary>
    public virtual bool Consume(string productId)
    {
        return false;
    }
}

public class GoogleIAB
{
    public static GoogleBillingService billingService = new GoogleBillingService();

    public static void init(string publicKey)
    {
        GoogleIABManager.Answer(() => Raise(GoogleIABManager.billingSupportedEvent));
    }

    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> skuList = new List<GoogleSkuInfo>();
        foreach (string sku in skus)
        {
            skuList.Add(new GoogleSkuInfo { productId = sku, title = sku, description = sku, price = string.Empty, priceCurrencyCode = string.Empty });
        }
        List<GooglePurchase> owned = billingService.OwnedPurchases();
        GoogleIABManager.Answer(() =>
        {
            if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent(owned, skuList);
        });
    }

    public static void purchaseProduct(string sku)
    {
        GooglePurchase purchase = billingService.Pay(sku);
        GoogleIABManager.Answer(() =>
        {
            if (purchase != null)
            {
                if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent(purchase);
            }
            else if (GoogleIABManager.purchaseFailedEvent != null)
            {
                GoogleIABManager.purchaseFailedEvent("The purchase was not paid.", GoogleBillingService.RESULT_USER_CANCELED);
            }
        });
    }

    public static void consumeProduct(string sku)
    {
        bool consumed = billingService.Consume(sku);
        GoogleIABManager.Answer(() =>
        {
            if (consumed)
            {
                if (GoogleIABManager.consumePurchaseSucceededEvent != null) GoogleIABManager.consumePurchaseSucceededEvent(new GooglePurchase { productId = sku });
            }
            else if (GoogleIABManager.consumePurchaseFailedEvent != null)
            {
                GoogleIABManager.consumePurchaseFailedEvent("The item is not owned.");
            }
        });
    }

    private static void Raise(Action e)
    {
        if (e != null) e();
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static Action billingSupportedEvent;
    public static Action<string> billingNotSupportedEvent;
    public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static Action<string> queryInventoryFailedEvent;
    public static Action<GooglePurchase> purchaseSucceededEvent;
    public static Action<string, int> purchaseFailedEvent;
    public static Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static Action<string> consumePurchaseFailedEvent;

    private static GoogleIABManager instance;
    private readonly List<Action> answers = new List<Action>();

    /// <summary>Raises an answer of the store on the next frame.</summary>
    internal static void Answer(Action answer)
    {
        if (instance == null)
        {
            if (!ReferenceEquals(instance, null))
            {
                // A destroyed manager means a new world: the handlers left belong to objects gone with the old one.
                billingSupportedEvent = null;
                billingNotSupportedEvent = null;
                queryInventorySucceededEvent = null;
                queryInventoryFailedEvent = null;
                purchaseSucceededEvent = null;
                purchaseFailedEvent = null;
                consumePurchaseSucceededEvent = null;
                consumePurchaseFailedEvent = null;
            }
            GameObject go = new GameObject("GoogleIABManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<GoogleIABManager>();
        }
        instance.answers.Add(answer);
    }

    void Update()
    {
        Action[] due = answers.ToArray();
        answers.Clear();
        foreach (Action answer in due) answer();
    }
}
