/*
 * Keeps the runtime match data: a default GameData asset is loaded from Resources by file name,
 * and CreateNewGameDataInstance copies its settings into a fresh in-memory instance that is
 * exposed as DataHolder. The reset methods clear scores, win counts and stats, and the update
 * methods add points and wins per team. Score arrays are indexed by CurrentGameCount, and PLAYER
 * and COPLAYER count toward the player record while PLAYER2, AI and COAI count toward the opponent
 * record.
 */
using UnityEngine;

public class GameDataController{

    GameData defaultGameData;

    string fileFullPath = "Assets/Resources/Data/Game/";
    string fileResourcePath = "Data/Game/";
    string fileName = string.Empty;

    public GameData DataHolder{get; private set;}

    public GameDataController(string _fileName){

        fileName = _fileName;
        
        if(System.IO.File.Exists(fileFullPath + fileName)){
            Debug.LogWarning("The "+fileName+".asset file is not exist!!");
            return;
        }

        defaultGameData = (GameData) Resources.Load(fileResourcePath+fileName);
    }

    /// <summary>
    /// Must be called before any other method: DataHolder is null until then. Each call replaces
    /// the previous instance, so all earlier scores are lost.
    /// </summary>
    public void CreateNewGameDataInstance(){

        DataHolder = ScriptableObject.CreateInstance<GameData>();

        ResetGameDataSet();
    }

    /// <summary>
    /// Reads from the default asset loaded in the constructor, so it throws if that load produced
    /// null. The settings are copied before the score reset so the score arrays get the new
    /// MaxGameCount size.
    /// </summary>
    public void ResetGameDataSet(){
       
        DataHolder.MaxGameCount = defaultGameData.MaxGameCount;
        DataHolder.MaxWinningCount = defaultGameData.MaxWinningCount;
        DataHolder.CurrentGameCount = defaultGameData.CurrentGameCount;
        DataHolder.ScorePerRound = defaultGameData.ScorePerRound;
        DataHolder.WinningScore = defaultGameData.WinningScore;
        DataHolder.MaxWinningScore = defaultGameData.MaxWinningScore;
        DataHolder.MGameType = defaultGameData.MGameType;
        DataHolder.MGameMode = defaultGameData.MGameMode;
        DataHolder.MGameDifficulty = defaultGameData.MGameDifficulty;
  
        ResetGameScore();
        ResetWinningCount();
        ResetResultStat();
    }

    public void ResetGameScore(){
        //Reset every score of each game to 0
        DataHolder.player.Score = new int[DataHolder.MaxGameCount];
        DataHolder.opponent.Score = new int[DataHolder.MaxGameCount];
    }

    public void ResetWinningCount(){
        DataHolder.player.WinningCount = 0;
        DataHolder.opponent.WinningCount = 0;
    }

    public void ResetResultStat(){
        DataHolder.player.stat = new PlayerStat();
        DataHolder.opponent.stat = new PlayerStat();
        DataHolder.MatchDuration = "0:00:00";
    }

    /// <summary>
    /// With ScorePerRound 1 and CurrentGameCount 0, a point for COPLAYER raises player.Score[0] by
    /// 1. Types not listed are ignored.
    /// </summary>
    public void UpdateScore(PlayerType _type){
        switch(_type){
            case PlayerType.PLAYER:
            case PlayerType.COPLAYER:
                //Current Game score = score + ScorePerRound
                DataHolder.player.Score[DataHolder.CurrentGameCount] += DataHolder.ScorePerRound;
            break;
            case PlayerType.PLAYER2:
            case PlayerType.COAI:
            case PlayerType.AI:
                DataHolder.opponent.Score[DataHolder.CurrentGameCount] += DataHolder.ScorePerRound;
            break;
        }
    }

    public void UpdateWinningCount(PlayerType _type){
        switch(_type){
            case PlayerType.PLAYER:
            case PlayerType.COPLAYER:
                DataHolder.player.WinningCount++;
            break;
            case PlayerType.PLAYER2:
            case PlayerType.COAI:
            case PlayerType.AI:
                DataHolder.opponent.WinningCount++;
            break;
        }
    }

    /// <summary>
    /// No bounds check here: going past MaxGameCount - 1 makes the next score access throw.
    /// </summary>
    public void UpdateCurrentGameCount(){
        DataHolder.CurrentGameCount++;
    }

    public void UpdateWinningScore(){
        DataHolder.WinningScore++;
    }

    public int GetCurrentScore(PlayerType _type){
        switch(_type){
            case PlayerType.PLAYER:
            case PlayerType.COPLAYER:
                return DataHolder.player.Score[DataHolder.CurrentGameCount];

            case PlayerType.PLAYER2:
            case PlayerType.COAI:
            case PlayerType.AI:
                return DataHolder.opponent.Score[DataHolder.CurrentGameCount];
        }
        // Reached only for a type that matches no case above.
        return 0;
    }
}
