/*
 * The JS Plus panel of the tournament screen, before a match: it sells energy drinks and supershot
 * packs for JS Coin, kept for the match in PlayerDataManager.Stamina and Supershot. The panel moves
 * through the scene's UIController, whose completion callbacks then run; the ENERGY SHOP tip shows
 * the first time.
 */
using UnityEngine;
using UnityEngine.UI;

public class JSShopManager : MonoBehaviour
{
	private readonly int energyDrinkPrice = 50;
	private readonly int supershotPackPrice = 100;

	private UIController uiController;
	private Text energyDrinkCountTxt;
	private Text supershotCountTxt;

	void Awake()
	{
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		energyDrinkCountTxt = transform.Find("EnergyDrink_Btn/Count_Txt").GetComponent<Text>();
		supershotCountTxt = transform.Find("Supershot_Btn/Count_Txt").GetComponent<Text>();

		transform.Find("EnergyDrink_Btn").GetComponent<Button>().onClick.AddListener(() => OnBuyButtonClick(1));
		transform.Find("Supershot_Btn").GetComponent<Button>().onClick.AddListener(() => OnBuyButtonClick(2));
	}

	public void ActivateJSPlusPanel()
	{
		UpdateCount();
		uiController.ActivateUI(true, "JS Plus");
		TipBoxManager.Instance.ShowTipBox(SceneState.CURRENCYSHOP);
	}

	public void DeactivateJSPlusPanel()
	{
		uiController.ActivateUI(false, "JS Plus");
	}

	private void OnBuyButtonClick(int _type)
	{
		PlayerDataManager player = PlayerDataManager.Instance;
		int count = _type == 1 ? player.Stamina : player.Supershot;
		int price = _type == 1 ? energyDrinkPrice : supershotPackPrice;

		if (count >= player.maxStaminaSupershot)
			return;

		if (!CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(price, string.Empty, false, true))
			return;

		switch (_type)
		{
			case 1:
				player.Stamina = count + 1;
				break;
			case 2:
				player.Supershot = count + 1;
				break;
		}
		UpdateCount();
	}

	private void UpdateCount()
	{
		energyDrinkCountTxt.text = PlayerDataManager.Instance.Stamina.ToString();
		supershotCountTxt.text = PlayerDataManager.Instance.Supershot.ToString();
	}
}
