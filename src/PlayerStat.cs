/*
 * Serializable per-player tallies, with smash speed kept as a float.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerStat 
{
    public int RallyCount;
    public int SmashAttempt;
    public int NetPlay;
    public int SupershotCount;
    public float SmashSpeed;
}
