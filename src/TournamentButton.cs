/// <summary>
/// Button codes: 0–4 screen changes, 21–24 day tabs, 31–33 event tabs.
/// </summary>
public enum TournamentButton 
{ 
    TO_SELECT = 0, 
    TO_START = 1, 
	TO_SHOW_COMPETITOR = 2,
    TO_JS_SHOP = 3,
    TO_RANKING = 4,
	FIRST_DAY = 21,
	SECOND_DAY = 22,
	THIRD_DAY = 23,
	FORTH_DAY = 24,
	FIRST_EVENT = 31,
	SECOND_EVENT = 32,
	THIRD_EVENT = 33
}
