/*
 * The logo of the running event's country at the top of the tournament screens: shown with the
 * tournament logo sprite named after the country, hidden again on leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentTopLogo : MonoBehaviour {

	private Image logo;

	void Awake () {
		logo = GetComponent<Image>();
		logo.enabled = false;
	}

	public void ActivateTournamentTopLogo(Country _country) {
		foreach (Sprite sprite in new ResourceLoader().LoadAllTourneyLogoSprite()) {
			if (sprite.name == _country.ToString()) {
				logo.sprite = sprite;
			}
		}
		logo.enabled = true;
	}

	public void DeactivateTournamentTopLogo() {
		logo.enabled = false;
	}
}
