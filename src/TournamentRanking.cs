/*
 * One row of a ranking list. Awake finds the RankTxt, PlayerTxt and PointTxt child labels,
 * SetRanking writes them and the getters read them back. Rank and points are parsed with
 * int.Parse, which throws FormatException on non-numeric text. HighlightPlayer adds a highlight
 * instance as a child at zero offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentRanking : MonoBehaviour {

	public GameObject highlightPrefab;
	private Text rank;
	private Text playerName;
	private Text jsPoint;

	private void Awake() {
		rank 		= transform.FindChild("RankTxt").GetComponent<Text>();
		playerName 	= transform.FindChild("PlayerTxt").GetComponent<Text>();
		jsPoint 	= transform.FindChild("PointTxt").GetComponent<Text>();
	}

	public void SetRanking(string _rank, string _player, string _point) {
		rank.text = _rank;
		playerName.text = _player;
		jsPoint.text = _point;
	}

	public void HighlightPlayer() {
		GameObject newPref = Instantiate(highlightPrefab) as GameObject;
		newPref.transform.SetParent(transform);
		newPref.transform.localPosition = Vector3.zero;
		newPref.transform.localRotation = Quaternion.identity;
		newPref.transform.localScale = new Vector3(1f,1f,1f);
	}

	public int GetRanking() {
		return int.Parse(rank.text);
	}

	public string GetPlayer() {
		return playerName.text;
	}

	public int GetJSPoint() {
		return int.Parse(jsPoint.text);
	}
}
