/// <summary>
/// Data holder for one granted item, with string ID, Name, Type, Path and ItemValue that
/// GiftMeManager fills and the controller reads.
/// </summary>
public class GiftMeItem 
{
	private string id;
	private string name;
	private string type;
	private string path;
	private string itemValue;

	public string ID { get { return id; } set { id = value ; } }
	public string Name { get { return name; } set { name = value; }}
	public string Type { get { return type; } set { type = value ; } }
	public string Path { get { return path; } set { path = value ; } }
	public string ItemValue{ get { return itemValue; } set { itemValue = value ; } }
}
