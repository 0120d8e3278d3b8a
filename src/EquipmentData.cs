/*
 * Asset holding one equipment item's name, type, float stat bonuses, purchase method, price and
 * path string.
 */
using UnityEngine;

//The equipment data
public class EquipmentData : ScriptableObject {

    public string File_Name = "default";
    public string Item_Name = "default";
    public int Item_Type;
    public float Item_Offense;
    public float Item_Defense;
    public float Item_Accuracy;
    public int Item_Purchase_Method;
    public int Item_Price;
    public string Item_Path = "none";
}
