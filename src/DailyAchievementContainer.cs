/*
 * Maps an Achievements XML root, with one Achievement element per entry, to a list of records for
 * XmlSerializer. Every field, Count included, is read as a string, so callers must parse numbers
 * themselves.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("Achievements")]
public class DailyAchievementContainer
{
    [XmlElement("Achievement")]
    public List<DailyAchievement> dailyAchivementList = new List<DailyAchievement>();
}

public class DailyAchievement
{
    [XmlElement("id")]
    public string id;

    [XmlElement("Name")]
    public string name;

    [XmlElement("Availability")]
    public string availability;

    [XmlElement("AchievementType")]
    public string achievementType;

    [XmlElement("GameType")]
    public string gameType;

    [XmlElement("Description")]
    public string description;

    [XmlElement("Reward")]
    public string reward;

    [XmlElement("Count")]
    public string count;
}
