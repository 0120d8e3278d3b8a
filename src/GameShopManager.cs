/*
 * The equipment shop of the locker room (JS SHOP). It lists the catalogue one kind at a time
 * (tabs 1 racquet, 2 jersey, 3 pant, 4 shoe), one row per item copied from the "Item" row of the
 * panel, and marks what the player owns and wears. Buy pays the price in JS Coin or JS Gold by
 * the item's purchase method; Equip wears an owned item and moves the difference of its stats to
 * the worn one into the player's affected stats.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameShopManager : MonoBehaviour
{
	private UIController uiController;
	private List<EquipmentDetail> equipmentList;
	private Transform itemList;
	private GameObject itemTemplate;
	private int currentType;

	void Awake()
	{
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		itemList = transform.Find("ItemList");
		itemTemplate = itemList.Find("Item").gameObject;
		itemTemplate.SetActive(false);

		for (int i = 1; i <= 4; i++)
		{
			int type = i;
			transform.Find("Tab_" + i).GetComponent<Button>().onClick.AddListener(() => ShowEquipment(type));
		}
	}

	public void EnterGameShop()
	{
		equipmentList = EquipmentManager.instance.InitCompleteEquipmentList();
		uiController.ActivateUI(true, "GameShop");
		ShowEquipment(1);
	}

	public void ExitGameShop()
	{
		uiController.ActivateUI(false, "GameShop");
	}

	private void ShowEquipment(int _type)
	{
		currentType = _type;

		for (int i = itemList.childCount - 1; i >= 0; i--)
		{
			if (itemList.GetChild(i).gameObject != itemTemplate)
				DestroyImmediate(itemList.GetChild(i).gameObject);
		}

		foreach (EquipmentDetail item in equipmentList)
		{
			int id = int.Parse(item.id);
			if (id / 100 != _type)
				continue;

			bool owned = PlayerDataManager.Instance.purchasedItemList.Contains(id);
			bool worn = GetEquippedId(_type) == id;

			GameObject row = Instantiate(itemTemplate) as GameObject;
			row.name = "Item_" + item.id;
			row.transform.SetParent(itemList, false);
			row.SetActive(true);
			row.transform.Find("Name_Txt").GetComponent<Text>().text = item.name;
			row.transform.Find("Price_Txt").GetComponent<Text>().text = item.price + " " + (item.purchaseMethod == "Gold" ? "JS Gold" : "JS Coin");
			row.transform.Find("Owned").gameObject.SetActive(owned);
			row.transform.Find("Equipped").gameObject.SetActive(worn);

			GameObject buyBtn = row.transform.Find("Buy_Btn").gameObject;
			GameObject equipBtn = row.transform.Find("Equip_Btn").gameObject;
			buyBtn.SetActive(!owned);
			equipBtn.SetActive(owned && !worn);
			buyBtn.GetComponent<Button>().onClick.AddListener(() => Buy(item));
			equipBtn.GetComponent<Button>().onClick.AddListener(() => Equip(item));
		}
	}

	private void Buy(EquipmentDetail _item)
	{
		CurrencySystemManager currency = CurrencySystemController.Instance.CurrencySystemManager();
		int price = int.Parse(_item.price);
		bool paid = _item.purchaseMethod == "Gold" ? currency.RemoveJSGold(price, string.Empty, false, true) : currency.RemoveJSCoin(price, string.Empty, false, true);

		if (!paid)
			return;

		PlayerDataManager.Instance.AddPurchasedItemData(int.Parse(_item.id));
		ShowEquipment(currentType);
	}

	private void Equip(EquipmentDetail _item)
	{
		int id = int.Parse(_item.id);
		int wornId = GetEquippedId(id / 100);
		EquipmentDetail worn = equipmentList.Find(e => e.id == wornId.ToString());

		PlayerDataManager.Instance.UpdatePlayerEquipment(id / 100, id);
		PlayerDataManager.Instance.UpdatePlayerEquipmentStat(1, int.Parse(_item.offense) - (worn != null ? int.Parse(worn.offense) : 0));
		PlayerDataManager.Instance.UpdatePlayerEquipmentStat(2, int.Parse(_item.defense) - (worn != null ? int.Parse(worn.defense) : 0));
		PlayerDataManager.Instance.UpdatePlayerEquipmentStat(3, int.Parse(_item.accuracy) - (worn != null ? int.Parse(worn.accuracy) : 0));
		ShowEquipment(currentType);
	}

	private int GetEquippedId(int _type)
	{
		CharacterData data = PlayerDataManager.Instance.characterData;
		switch (_type)
		{
			case 1:
				return data.Racquet;
			case 2:
				return data.Jersey;
			case 3:
				return data.Pant;
			default:
				return data.Shoe;
		}
	}
}
