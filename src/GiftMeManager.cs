/*
 * Checks redemption codes and turns them into items to grant. VerifyCode consults the player's
 * used-code list and then PromoCodeManager, leaving a message in verifyCodeMessage. GetItems maps
 * each promo entry to a GiftMeItem using the equipment list loaded in Init, and SaveCode and
 * SaveItems write the code and rewards into player data. Init has to run before GetItems, because
 * Equipment entries are looked up in equipmentList.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftMeManager
{
	public static readonly GiftMeManager Instance = new GiftMeManager();
	
	/// <summary>
	/// The list is static, so the one filled by Init is shared by all callers and replaced on each
	/// Init.
	/// </summary>
	private static List<EquipmentDetail> equipmentList = new List<EquipmentDetail>();

	public string verifyCodeMessage;

	public void Init()
	{
        Debug.Log ("Init GiftMeManager");
		equipmentList = EquipmentManager.instance.InitCompleteEquipmentList();
		PromoCodeManager.Instance.InitPromoCode();
	}

	public bool VerifyCode(string _code)
	{
		verifyCodeMessage = string.Empty;

		for(int i = 0; i < PlayerDataManager.Instance.promoCodeList.Count; i++ )
		{
			// Used codes are matched ignoring case, so once "abc" has been redeemed, "ABC" is
			// rejected as already used.
			if( string.Equals(PlayerDataManager.Instance.promoCodeList[i] , _code , System.StringComparison.OrdinalIgnoreCase))
			{
				verifyCodeMessage = "You have already used the code. You can only use the code once.";
				return false;
			}
		}

		// The used-code check runs first, so a code that is both used and valid gets the used-code
		// message.
		bool correct = PromoCodeManager.Instance.CheckPromoCode(_code);
		if(correct)
		{
			verifyCodeMessage = "Successfully redeem code!";
		}
		else
		{
			verifyCodeMessage = "Invalid code. Please try again";
		}
		return correct;
	}

	public void SaveCode(string _code)
	{
		// The code is marked used and saved at once, so VerifyCode rejects it from then on.
		PlayerDataManager.Instance.AddUsedPromoCodes(_code);
		PlayerDataManager.Instance.SaveUsedPromoCodesData();
	}

	public List<GiftMeItem> GetItems(string _code)
	{
		List<PromoCodeItem> tempList = PromoCodeManager.Instance.GetPromoCodeItemsList(_code);
		List<GiftMeItem> giftMeItems = new List<GiftMeItem>();
		if(tempList.Count > 0)
		{
			for(int i = 0 ; i < tempList.Count ; i ++)
			{
				GiftMeItem gi = new GiftMeItem();
				// Promo types match ignoring case, but Type is written in one fixed spelling
				// because the controller and SaveItems switch on exact strings.
				if(string.Equals(tempList[i].type , "Equipment" , System.StringComparison.OrdinalIgnoreCase))
				{
					foreach(EquipmentDetail e in equipmentList)
					{
						// The first equipment entry whose id matches, ignoring case, is used, and
						// equipment always gets ItemValue "0".
						if(string.Equals( e.id , tempList[i].id , System.StringComparison.OrdinalIgnoreCase))
						{   
							gi.ID = e.id;
							gi.Name = e.name;
							gi.Type = "Equipment";
							gi.Path = e.path;
							gi.ItemValue = "0";
							break;
						}
					}
				}
				else if(string.Equals(tempList[i].type , "Coin" , System.StringComparison.OrdinalIgnoreCase))
				{

					gi.ID = tempList[i].id;
					gi.Name = "JS Coin";
					gi.Type = "Coin";
					gi.Path = "Prefabs/GiftMe/JSCoin";
					// The amount comes from the id; for example, Coin id "1" becomes ItemValue
					// "100".
					switch(tempList[i].id)
					{
						case "1" : 
						{
							gi.ItemValue = "100";
						}break;
						case "2" : 
						{
							
						}break;
						case "3" : 
						{
							
						}break;
						case "4" : 
						{
							
						}break;
					}
				}
				else if(string.Equals(tempList[i].type , "Gold" , System.StringComparison.OrdinalIgnoreCase))
				{
					gi.ID = tempList[i].id;
					gi.Name = "JS Gold";
					gi.Type = "Gold";
					gi.Path = "Prefabs/GiftMe/JSGold";
					// Gold ids "501" to "504" map to 20, 50, 100 and 500.
					switch(tempList[i].id)
					{
						case "501" : 
						{
							gi.ItemValue = "20";
						}break;
						case "502" : 
						{
							gi.ItemValue = "50";
							
						}break;
						case "503" : 
						{
							gi.ItemValue = "100";
							
						}break;
						case "504" : 
						{
							gi.ItemValue = "500";
							
						}break;
					}
				}
				giftMeItems.Add(gi);
			}
		}
		return giftMeItems;
	}

	/// <summary>
	/// Equipment IDs go through int.Parse, which throws on non-numeric text. Coin and Gold amounts
	/// use TryParse and are logged and skipped when they cannot be parsed, while "50" for Gold adds
	/// 50 JS Gold. Purchase data is saved once after the loop, and only when the list has items.
	/// </summary>
	public void SaveItems(List<GiftMeItem> _listOfItem)
	{
		if(_listOfItem.Count > 0)
		{
			for(int i = 0 ; i < _listOfItem.Count ; i ++)
			{
				switch(_listOfItem[i].Type)
				{
					case "Equipment" :
					{
						// To be save into PlayerData
						PlayerDataManager.Instance.AddPurchasedItemData(int.Parse(_listOfItem[i].ID));
                        Debug.Log(string.Format("Added: " + _listOfItem[i].ID + " Equipment"));
					} break;

					case "Coin" :
					{
						int tempValue;
						if(int.TryParse(_listOfItem[i].ItemValue , out tempValue))
						{
							CurrencySystemController.Instance.CurrencySystemManager().AddJSCoin(tempValue, true);
							Debug.Log(string.Format("Added : " + tempValue + " JS Coin"));
						}
						else
						{
							Debug.Log(string.Format("Fail to add JS Coin"));
						}
							
					} break;

					case "Gold" : 
					{
						int tempValue;
						if(int.TryParse(_listOfItem[i].ItemValue , out tempValue))
						{
							CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(tempValue, true);
							Debug.Log(string.Format("Added : " + tempValue + " JS Gold"));
						}
						else
						{
							Debug.Log(string.Format("Fail to add JS Gold"));
						}
					} break;
				}
			}

			PlayerDataManager.Instance.SavePurchaseItemData();
		}
		else
		{
			Debug.Log(string.Format("No item found to be save"));
		}
	}
}
