/*
 * Parses an XML text resource. From every element with the given tag name, it takes each
 * non-comment child's first attribute value as the key and its inner text as the value. It
 * collects these pairs in a dictionary and logs each one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class XMLLoader
{
    /// <summary>
    /// While true, the _xmlPath argument is ignored and defaultXMLPath is always loaded.
    /// </summary>
    private static bool isDebug = true;
    private static string defaultXMLPath = "XML/lang";

    public static Dictionary<string, string> Load(string _xmlPath, string _tagName, bool _inResources = true)
    {
        TextAsset _xml = new TextAsset();
        XmlDocument _xmlDoc = new XmlDocument();
        _xmlDoc.XmlResolver = null;
        Dictionary<string, string> _dictToReturn = new Dictionary<string, string>();
        
        if(isDebug)
        {
            _xml = Resources.Load(defaultXMLPath, typeof(TextAsset)) as TextAsset;
            Debug.Log(_xml);
        }
        else if (_inResources)
        {
           _xml = Resources.Load(_xmlPath) as TextAsset;
        }

        _xmlDoc.LoadXml(_xml.text);
        XmlNodeList nodeList = _xmlDoc.GetElementsByTagName(_tagName);
        foreach (XmlNode node in nodeList)
        {
            if (node.HasChildNodes)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    if (node.ChildNodes[i].NodeType != XmlNodeType.Comment)
                    {
                        // Dictionary.Add throws on a repeated key, and a child with no attributes
                        // fails at Attributes[0].
                        _dictToReturn.Add(node.ChildNodes[i].Attributes[0].Value, node.ChildNodes[i].InnerText);
                    }
                    
                }
            }
        }

        foreach (KeyValuePair<string, string> item in _dictToReturn)
        {
            Debug.Log("Key: " + item.Key + " Value : " + item.Value);
        }

        return _dictToReturn;
    }
}
