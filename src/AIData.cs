/*
 * Court positions, contact heights and super-shot meter bonuses shared by the match and its AI.
 * The user's side ("south") is negative z, the rival's ("north") positive z; the net stands at
 * z = 0. A right service court is on the right of the player standing in it.
 */
using UnityEngine;

public static class AIData
{
    // Spawn points of each side, and where unused characters are parked.
    public static Vector3 neSpawnPos = new Vector3(0f, 0f, -4f);
    public static Vector3 poSpawnPos = new Vector3(0f, 0f, 4f);
    public static Vector3 objDefaultPosition = new Vector3(999f, 999f, 999f);

    // Where a player stands to serve or receive in each service court.
    public static Vector3 southRightServeicePosition = new Vector3(1f, 0f, -3f);
    public static Vector3 northRightServeicePosition = new Vector3(-1f, 0f, 3f);
    public static Vector3 southLeftServicePosition = new Vector3(-1f, 0f, -3f);
    public static Vector3 northLeftServicePosition = new Vector3(1f, 0f, 3f);

    // Contact heights, highest first: a jump, an overhead high or low, a normal and a near-ground stroke.
    public static float jumpHeight = 3f;
    public static float overheadHighHeight = 2.6f;
    public static float overheadLowHeight = 2.2f;
    public static float normalHeight = 1.4f;
    public static float nearGroundHeight = 0.6f;

    // Super-shot meter points for a poor, good or excellent stroke, and for a lost point.
    public static float poor = 5f;
    public static float good = 10f;
    public static float excellent = 20f;
    public static float lose = 10f;
}
