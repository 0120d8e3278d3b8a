/*
 * One event of the tournament calendar: its slot in the day (0 to 2), country, kind, entry cost in
 * JS Coin and the bracket it starts from.
 */
public class TournamentEventInfo
{
    private int id;
    private Country country;
    private TournamentType eventType;
    private int cost;
    private TournamentPlaces currentPlaces;

    public TournamentEventInfo(int _id, Country _country, TournamentType _eventType, int _cost, TournamentPlaces _currentPlaces)
    {
        id = _id;
        country = _country;
        eventType = _eventType;
        cost = _cost;
        currentPlaces = _currentPlaces;
    }

    public int GetId()
    {
        return id;
    }

    public Country GetCountry()
    {
        return country;
    }

    public TournamentType GetEventType()
    {
        return eventType;
    }

    public int GetCost()
    {
        return cost;
    }

    public TournamentPlaces GetCurrentPlaces()
    {
        return currentPlaces;
    }
}
