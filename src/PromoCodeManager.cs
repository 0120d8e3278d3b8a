/*
 * Loads the promo code table from the Resources XML at "XML/PromoCodes" and answers lookups
 * against it. Both lookups load the table when it is still null and match codes ignoring case,
 * returning the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public class PromoCodeManager : MonoBehaviour
{
    public static readonly PromoCodeManager Instance = new PromoCodeManager();
	public static List<PromoCode> promoCodeList;

	public void InitPromoCode()
	{
		PromoCodesContainer promoObj = new PromoCodesContainer();
		promoObj = XMLController.LoadByResources<PromoCodesContainer>("XML/PromoCodes");

		// If the load returns null the list keeps its previous value; while that is still null,
		// CheckPromoCode returns false and GetPromoCodeItemsList returns null.
		if(promoObj != null)
		{
			promoCodeList = promoObj.promoCodeList;
		}
	}

	public bool CheckPromoCode(string _code)
	{
		if(promoCodeList == null)
		{
			InitPromoCode();
		}

		if(promoCodeList != null)
		{
			for(int i = 0 ; i < promoCodeList.Count ; i ++)
			{
				if(string.Equals(promoCodeList[i].code , _code , System.StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}			
		}
		return false;
	}

	public List<PromoCodeItem> GetPromoCodeItemsList(string _code)
	{
		if(promoCodeList == null)
		{
			InitPromoCode();
		}

		if(promoCodeList != null)
		{
			for(int i = 0 ; i < promoCodeList.Count ; i ++)
			{
				if(string.Equals(promoCodeList[i].code , _code , System.StringComparison.OrdinalIgnoreCase))
				{
					return promoCodeList[i].itemIDList;
				}
			}			
		}
		// Returns null, not an empty list, when the code is unknown or the table could not be
		// loaded.
		return null;
	}

    public List<PromoCode> GetPromoCodeList()
    {
        return promoCodeList;
    }
}
