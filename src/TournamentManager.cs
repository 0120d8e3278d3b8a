/*
 * The tournament scene's rules and displays, beside TournamentModel and TournamentView: the
 * calendar (today and the next three days, three events a day drawn from the date, the World Cup
 * in the last slot at weekends), the bracket draw, the match result turned into progress, the
 * competitors, the stats and match info of the next match, and the JS point ranking.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TournamentManager : MonoBehaviour {

	private readonly int[] eventCost = { 500, 1000, 2000, 3000 };
	private readonly TournamentPlaces[] eventPlaces = { TournamentPlaces.Top_8, TournamentPlaces.Top_16, TournamentPlaces.Top_16, TournamentPlaces.Top_32 };

	/// <summary>
	/// Turns the result of the match just played into progress, once.
	/// </summary>
	public void MatchEnd() {
		TournamentDataManager.GetInstance().UpdateProgress();
	}

	/// <summary>
	/// Today and the next three days.
	/// </summary>
	public List<DateTime> GetWeeklyDate() {
		return DateTimeController.GetWeekListFromNow().GetRange(0, 4);
	}

	public bool GetGotWorldCup(int _day) {
		DayOfWeek day = GetWeeklyDate()[_day].DayOfWeek;
		return day == DayOfWeek.Saturday || day == DayOfWeek.Sunday;
	}

	/// <summary>
	/// The three events of the day, the same for the same date: an Open, a Grand Prix and a Master
	/// Series, or the World Cup in the last slot on a World Cup day, each in another country.
	/// </summary>
	public List<TournamentEventInfo> GetCurrentTournamentList(int _day) {
		DateTime date = GetWeeklyDate()[_day];
		System.Random random = new System.Random(int.Parse(date.ToString("yyyyMMdd")));
		List<Country> countries = new List<Country>();
		List<TournamentEventInfo> events = new List<TournamentEventInfo>();

		for (int i = 0; i < 3; i++) {
			Country country;
			do {
				country = (Country)random.Next(1, 17);
			} while (countries.Contains(country));
			countries.Add(country);

			TournamentType type = (i == 2 && GetGotWorldCup(_day)) ? TournamentType.World_Cup : (TournamentType)i;
			events.Add(new TournamentEventInfo(i, country, type, eventCost[(int)type], eventPlaces[(int)type]));
		}
		return events;
	}

	/// <summary>
	/// Draws one opponent fewer than the places, the challenger first. The locked character with
	/// the lowest UnlockAt that the tournaments won have reached is at stake and goes last, for the
	/// showdown; otherwise the last is an unlocked one.
	/// </summary>
	public void SetFullOpponentList() {
		int count = (int)TournamentDataManager.GetInstance().GetCurrentPlaces() - 1;
		CharacterData atStake = null;
		List<CharacterData> others = new List<CharacterData>();

		foreach (CharacterData character in DataManager.Instance.GetCharacterDataList()) {
			if (!character.IsUnlocked && character.UnlockAt <= TournamentDataManager.GetInstance().GetTotalWin() + 1
			    && (atStake == null || character.UnlockAt < atStake.UnlockAt)) {
				atStake = character;
			}
			others.Add(character);
		}

		for (int i = others.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			CharacterData temp = others[i];
			others[i] = others[j];
			others[j] = temp;
		}

		CharacterData last = atStake != null ? atStake : others.Find(x => x.IsUnlocked);
		others.Remove(last);
		others = others.GetRange(0, count - 1);
		others.Add(last);

		TournamentDataManager.GetInstance().SetOpponentList(others.ConvertAll(x => x.ID));
	}

	/// <summary>
	/// The round as the title, and a panel for the player and each competitor still in.
	/// </summary>
	public void ShowCompetitorList(Text _title, GameObject _list, GameObject _panelPrefab) {
		_title.text = TournamentDataManager.GetInstance().GetCurrentPlaces().ToString().Replace("_", " ");
		ClearList(_list);

		List<int> competitors = new List<int>(TournamentDataManager.GetInstance().GetCurrentList());
		competitors.Insert(0, 0);

		foreach (int id in competitors) {
			CharacterData character = DataManager.Instance.GetCharacterDataById(id);
			GameObject panel = Instantiate(_panelPrefab) as GameObject;
			panel.name = id.ToString();
			panel.transform.SetParent(_list.transform, false);
			SetCharacterInfo(panel, character, character.avatar);
		}
	}

	/// <summary>
	/// Puts the captured avatar of the player on the player's panel.
	/// </summary>
	public void SetCompetitorList(GameObject _list, Sprite _sprite) {
		Transform panel = _list.transform.FindChild("0");
		if (panel != null && _sprite != null) {
			panel.FindChild("Avatar").GetComponent<Image>().sprite = _sprite;
		}
	}

	public void ResetStatInfo(GameObject _playerInfo, GameObject _opponentInfo) {
		foreach (GameObject info in new GameObject[] { _playerInfo, _opponentInfo }) {
			foreach (string stat in new string[] { "Offense", "Defense", "Accuracy" }) {
				info.transform.FindChild("StatBox/Img" + stat).GetComponent<Image>().fillAmount = 0f;
				info.transform.FindChild("StatBox/Txt" + stat + "Value").GetComponent<Text>().text = "0/100";
			}
		}
	}

	/// <summary>
	/// Fills the stat meters: the player's base stats with what the equipment adds, and the
	/// challenger's.
	/// </summary>
	public void DisplayStatInfo(GameObject _playerInfo, GameObject _opponentInfo) {
		CharacterData player = DataManager.Instance.GetThisCharacterData();
		CharacterData opponent = DataManager.Instance.GetCharacterDataById(TournamentDataManager.GetInstance().GetCurrentChallenger());

		DisplayStat(_playerInfo, player.Offense + player.AffectedOffense, player.Defense + player.AffectedDefense, player.Accuracy + player.AffectedAccuracy);
		DisplayStat(_opponentInfo, opponent.Offense + opponent.AffectedOffense, opponent.Defense + opponent.AffectedDefense, opponent.Accuracy + opponent.AffectedAccuracy);
	}

	/// <summary>
	/// The player (with the captured avatar once there is one), the challenger, and the stadium of
	/// the event's country.
	/// </summary>
	public void DisplayMatchInfo(GameObject _playerInfo, GameObject _opponentInfo, GameObject _stadiumInfo, Sprite _sprite) {
		CharacterData opponent = DataManager.Instance.GetCharacterDataById(TournamentDataManager.GetInstance().GetCurrentChallenger());
		StadiumData stadium = DataManager.Instance.GetStadiumbyCountry(TournamentDataManager.GetInstance().GetCountry());

		SetCharacterInfo(_playerInfo, DataManager.Instance.GetThisCharacterData(), null);
		if (_sprite != null) {
			GetComponent<TournamentView>().imgAvatar.GetComponent<Image>().sprite = _sprite;
		}
		SetCharacterInfo(_opponentInfo, opponent, opponent.avatar);

		_stadiumInfo.transform.FindChild("NameTxt").GetComponent<Text>().text = stadium.StadiumName;
		_stadiumInfo.transform.FindChild("CountryTxt").GetComponent<Text>().text = stadium.StadiumCountry.ToString();
		_stadiumInfo.transform.FindChild("Picture").GetComponent<Image>().sprite = stadium.StadiumPicture;
	}

	/// <summary>
	/// A row for the player and each character, by JS points, the player first among equals.
	/// </summary>
	public void ShowRankingList(GameObject _list, GameObject _rowPrefab) {
		ClearList(_list);

		List<CharacterData> ranking = new List<CharacterData>(DataManager.Instance.GetCharacterDataList());
		ranking.Insert(0, DataManager.Instance.GetThisCharacterData());
		List<CharacterData> sorted = new List<CharacterData>();
		foreach (CharacterData character in ranking) {
			int at = sorted.FindIndex(x => TournamentDataManager.GetInstance().GetJSPoint(x) < TournamentDataManager.GetInstance().GetJSPoint(character));
			sorted.Insert(at < 0 ? sorted.Count : at, character);
		}

		for (int i = 0; i < sorted.Count; i++) {
			GameObject row = Instantiate(_rowPrefab) as GameObject;
			row.transform.SetParent(_list.transform, false);
			row.GetComponent<TournamentRanking>().SetRanking((i + 1).ToString(), sorted[i].FullName, TournamentDataManager.GetInstance().GetJSPoint(sorted[i]).ToString());
		}
	}

	/// <summary>
	/// Marks the player's row: the one at the player's rank, name and points.
	/// </summary>
	public void SetRankingList(GameObject _list) {
		CharacterData player = DataManager.Instance.GetThisCharacterData();

		foreach (TournamentRanking row in _list.GetComponentsInChildren<TournamentRanking>()) {
			if (row.GetRanking() == TournamentDataManager.GetInstance().GetCurrentRank() && row.GetPlayer() == player.FullName
			    && row.GetJSPoint() == TournamentDataManager.GetInstance().GetJSPoint(player)) {
				row.HighlightPlayer();
			}
		}
	}

	private void DisplayStat(GameObject _info, int _offense, int _defense, int _accuracy) {
		int[] values = { _offense, _defense, _accuracy };
		string[] stats = { "Offense", "Defense", "Accuracy" };

		for (int i = 0; i < stats.Length; i++) {
			StartCoroutine(MeterController.StartStatChanges(_info.transform.FindChild("StatBox/Img" + stats[i]).GetComponent<Image>(),
			                                                _info.transform.FindChild("StatBox/Txt" + stats[i] + "Value").GetComponent<Text>(), values[i]));
		}
	}

	private void SetCharacterInfo(GameObject _info, CharacterData _character, Sprite _avatar) {
		_info.transform.FindChild("NameTxt").GetComponent<Text>().text = _character.FullName;
		_info.transform.FindChild("CountryTxt").GetComponent<Text>().text = _character.Country.ToString();
		if (_avatar != null) {
			_info.transform.FindChild("Avatar").GetComponent<Image>().sprite = _avatar;
		}
	}

	private void ClearList(GameObject _list) {
		while (_list.transform.childCount > 0) {
			Transform child = _list.transform.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}
	}
}
