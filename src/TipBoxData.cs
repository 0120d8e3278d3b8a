/// <summary>
/// Holds one int flag per menu for the one-time help boxes, in a single shared instance.
/// TipBoxManager treats 0 as "not yet shown" and sets 1 after showing a box. The properties are
/// plain get/set wrappers with no range checks.
/// </summary>
public class TipBoxData
{
	/// <summary>
	/// Assigned once by the static constructor, so every caller shares this one object.
	/// </summary>
	public static readonly TipBoxData Instance;

	/// <summary>
	/// Every flag starts at 0, the int default, so each menu's box counts as unshown until
	/// something sets its flag to another value.
	/// </summary>
	private int homeMenu;
	private int playMenu;
	private int setting;
	private int currencyShop;
	private int exhibitionSingle;
	private int exhibitionDouble;
	private int selectTournament;
	private int tournamentCompetitors;
	private int multiplayerLocal;
	private int multiplayerOnline;
	private int custoMe;
	private int training;
	private int overallStat;
	private int jsShop;

	public int HomeMenu
	{
		get{return homeMenu;}
		set{ homeMenu = value; }
	}

	public int PlayMenu
	{
		get{return playMenu;}
		set{ playMenu = value; }
	}

	public int Setting
	{
		get{return setting;}
		set{ setting = value; }
	}

	public int CurrencyShop
	{
		get{return currencyShop;}
		set{ currencyShop = value; }
	}

	public int ExhibitionSingle
	{
		get{return exhibitionSingle;}
		set{ exhibitionSingle = value; }
	}

	public int ExhibitionDouble
	{
		get{return exhibitionDouble;}
		set{ exhibitionDouble = value; }
	}

	public int SelectTournament
	{
		get{return selectTournament;}
		set{ selectTournament = value; }
	}

	public int TournamentCompetitors
	{
		get{return tournamentCompetitors;}
		set{ tournamentCompetitors = value; }
	}

	public int MultiplayerLocal
	{
		get{return multiplayerLocal;}
		set{ multiplayerLocal = value; }
	}

	public int MultiplayerOnline
	{
		get{return multiplayerOnline;}
		set{ multiplayerOnline = value; }
	}

	public int CustoMe
	{
		get{return custoMe;}
		set{ custoMe = value; }
	}

	public int Training
	{
		get{return training;}
		set{ training = value; }
	}

	public int OverallStat
	{
		get{return overallStat;}
		set{ overallStat = value; }
	}

	public int JSShop
	{
		get{return jsShop;}
		set{ jsShop = value; }
	}

	static TipBoxData()
	{
		Instance = new TipBoxData();
	}
}
