/*
 * Serializable pairing of a scene's name with its integer ID.
 */
using UnityEngine;

[System.Serializable]
public struct SceneDatabase
{
    public string name;
    public int ID;
}
