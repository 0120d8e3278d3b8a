/*
 * Maps a PromoCodes root for XmlSerializer: each PromoCode has a Code element and Item elements
 * whose id and type child elements match the field names.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("PromoCodes")]
public class PromoCodesContainer
{
    [XmlElement("PromoCode")]
    public List<PromoCode> promoCodeList = new List<PromoCode>();
}

public class PromoCode
{
    [XmlElement("Code")]
    public string code;

    [XmlElement("Item")]
    public List<PromoCodeItem> itemIDList = new List<PromoCodeItem>();
}

public class PromoCodeItem
{
    public string id;
    public string type;
}
