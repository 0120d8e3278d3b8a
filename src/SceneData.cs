/*
 * Asset listing the scenes that SceneManager looks up by ID and name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneData : ScriptableObject
{
    public List<SceneDatabase> sceneDatabase = new List<SceneDatabase>();
}
