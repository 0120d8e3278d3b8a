/*
 * Maps an EquipmentCollection root for XmlSerializer: each Equipment element carries a type
 * attribute and Item children. EquipmentDetail fields have no XML attributes, so their element
 * names must match the field names exactly.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("EquipmentCollection")]
public class EquipmentContainer
{
    [XmlElement("Equipment")]
    public List<Equipment> equipmentList = new List<Equipment>();
}

public class Equipment
{
    [XmlAttribute("type")]
    public string type;

    [XmlElement("Item")]
    public List<EquipmentDetail> equipmentIDList = new List<EquipmentDetail>();
}

public class EquipmentDetail
{
    public string id;
    public string name;
    public string offense;
    public string defense;
    public string accuracy;
    public string price;
    public string purchaseMethod;
    public string path;
    public string materialPath;
}
