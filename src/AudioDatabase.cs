/*
 * Serializable track entry pairing title, author and album text with a clip.
 */
using UnityEngine;

[System.Serializable]
public struct AudioDatabase
{
    public string name;
    public string authorName;
    public string albumName;
    public AudioClip audioClip;
}
