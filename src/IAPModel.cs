/*
 * XML catalogue model. An InAppPurchase root holds repeated Product elements, each with a platform
 * attribute and Item children that map to ProductDetail, whose public fields become child elements
 * of the same name. IAPProduct is the separate runtime record passed to list and purchase
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("InAppPurchase")]
public class IAPProductContainer
{
    [XmlElement("Product")]
    public List<Product> productList = new List<Product>();

    public void AddProduct(Product _product)
    {
        productList.Add(_product);
    }
}

public class Product
{
    [XmlAttribute("platform")]
    public string platform;

    [XmlElement("Item")]
    public List<ProductDetail> productIDList = new List<ProductDetail>();
}

public class ProductDetail
{
    public string Id;
    public string ProductId;
    public int Value;
    public IAPType Type;
}

public class IAPProduct
{
    public string productID;
    public string title		    ;
    public string description	    ;
    public string price		    ;
    public string currencySymbol    ;
    public string currencyCode      ;
    public string countryCode       ;
}
