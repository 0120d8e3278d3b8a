/*
 * Turns XML text into objects with XmlSerializer and writes objects back as XML under the
 * streaming assets folder. Both loaders hand text to LoadXML; the streaming-assets path runs
 * LoadTextFromWWW to its end and passes the text through the shared resultText field it fills.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using UnityEngine;

public class XMLController : MonoBehaviour
{
    private static string resultText;

    /// <summary>
    /// Load xml in resources folder into type T
    /// </summary>
    public static T LoadByResources<T>(string _path)
    {
        // A missing or non-text resource makes the cast yield null, so reading _xml.text throws.
        TextAsset _xml = Resources.Load(_path) as TextAsset;
        return LoadXML<T>(_xml.text);
    }

    public static T LoadByStreamingAsset<T>(string _path)
    {
        string path = Path.Combine(Application.streamingAssetsPath, _path);
        // The text is read at once, so the loader is run to its end here, download included.
        IEnumerator loading = LoadTextFromWWW(path);
        while (loading.MoveNext()) { }

        return LoadXML<T>(resultText);
    }

    static IEnumerator LoadTextFromWWW(string _path)
    {
        // Paths with a scheme are fetched through WWW; plain paths are read straight from disk.
        if (_path.Contains("://"))
        {
            WWW www = new WWW(_path);
            while (!www.isDone) yield return null;
            resultText = www.text;
        }
        else
        {
            resultText = System.IO.File.ReadAllText(_path);
        }
    }

    private static T LoadXML<T>(string _xml)
    {
        XmlSerializer _serializer = new XmlSerializer(typeof(T));
        XmlTextReader _reader = new XmlTextReader(new StringReader(_xml));
        // A null resolver stops the reader from fetching external DTDs or entities while parsing.
        _reader.XmlResolver = null;
        return (T)_serializer.Deserialize(_reader);
    }


    /// <summary>
    /// Save a T container to XML file in the root folder of the game.
    /// </summary>
    public static void SaveXML<T>(string _filename, T _container)
    {
        XmlSerializer _serializer = new XmlSerializer(typeof(T));
        string targetPath = Path.Combine(Application.streamingAssetsPath, _filename);
        // FileMode.Create truncates an existing file, so a null container still leaves an empty
        // file behind.
        FileStream _stream = new FileStream(targetPath, FileMode.Create);

        // Check if container is null and XML Serializer is successfully saved
        if (_container != null)
        {
            _serializer.Serialize(_stream, _container);
        }
        else
        {
                 Debug.Log("XML Serializer : Nothing in the container !!");
        }
   
        Debug.Log(targetPath);

        _stream.Close();
    }
}
