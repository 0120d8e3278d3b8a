/*
 * One of the day's three event buttons of the tournament calendar: it holds its event and shows
 * the country, the kind and the entry cost in its "CountryTxt", "TypeTxt" and "CostTxt" texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentEventButton : MonoBehaviour {

	private TournamentEventInfo info;

	public void SetInfo(TournamentEventInfo _info) {
		info = _info;
		transform.FindChild("CountryTxt").GetComponent<Text>().text = _info.GetCountry().ToString();
		transform.FindChild("TypeTxt").GetComponent<Text>().text = _info.GetEventType().ToString().Replace("_", " ");
		transform.FindChild("CostTxt").GetComponent<Text>().text = "J$" + _info.GetCost();
	}

	public TournamentEventInfo GetInfo() {
		return info;
	}
}
