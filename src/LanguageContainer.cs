/*
 * Maps a Languages root for XmlSerializer: each Language has an id attribute and Text elements
 * whose name attribute is the key and whose inner text is the value.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("Languages")]
public class LanguageContainer
{
    [XmlElement("Language")]
    public List<Language> languageList = new List<Language>();
}

public class Language
{
    [XmlAttribute("id")]
    public string languageID;

    [XmlElement("Text")]
    public List<LanguageData> wordList = new List<LanguageData>();
}

public class LanguageData
{
    [XmlAttribute("name")]
    public string Key;

    [XmlText]
    public string Value;
}
