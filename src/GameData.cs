/*
 * Asset holding one match's state: each side's scores, win count and stats, game and winning
 * limits, score per round, and match type, mode and difficulty.
 */
using UnityEngine;
using System;

public class GameData : ScriptableObject {

    /// <summary>
    /// Serializable, so Unity stores these fields inside the asset.
    /// </summary>
    [Serializable]
    public struct PlayerData
    {
        public int[] Score;
        public int WinningCount;
        public PlayerStat stat;
    }

    public PlayerData player;
    public PlayerData opponent;

    public string MatchDuration;

    public int MaxGameCount;
    public int MaxWinningCount;
    public int CurrentGameCount;
    public int ScorePerRound;

    public int WinningScore;
    public int MaxWinningScore;

    public GameType MGameType;
    public GameMode MGameMode;

    public GameDifficulty MGameDifficulty = GameDifficulty.NORMAL;
}
