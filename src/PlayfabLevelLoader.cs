using System;
using System.Linq;
using PlayFab;
using PlayFab.AdminModels;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Levels and physics from the PlayFab title data (keys Level_N and Physics); the level editor saves
/// a level back as its Level_N entry.
/// </summary>
public class PlayfabLevelLoader : LevelGateway
{
    private const string LEVEL_PREFIX = "Level_";
    private const string PHYSICS_KEY = "Physics";
    private const string CUSTOM_ID = "LevelEditor";

    public void Connect(Action<bool> onConnected)
    {
        var request = new LoginWithCustomIDRequest { CustomId = CUSTOM_ID, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, result => onConnected(true), error =>
        {
            Debug.LogError("SWING STAR > PlayFab login failed: " + error.GenerateErrorReport());
            onConnected(false);
        });
    }

    /// <summary>
    /// Logs in first when needed; the level list is the numbers of the Level_N entries, ascending.
    /// </summary>
    public void GetLevels(Action<LevelConfigRetriever, PhysicsConfig> onLoaded)
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            Connect(isConnected =>
            {
                if (isConnected)
                {
                    GetLevels(onLoaded);
                }
            });
            return;
        }

        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result =>
        {
            var levels = result.Data.Keys
                               .Where(key => key.StartsWith(LEVEL_PREFIX))
                               .Select(key => int.Parse(key.Substring(LEVEL_PREFIX.Length)))
                               .OrderBy(level => level)
                               .ToList();
            var retriever = new LevelConfigRetriever(new LevelList { Levels = levels });
            foreach (var level in levels)
            {
                retriever.SetLevelConfig(JsonUtility.FromJson<LevelConfig>(result.Data[LEVEL_PREFIX + level]));
            }

            onLoaded(retriever, JsonUtility.FromJson<PhysicsConfig>(result.Data[PHYSICS_KEY]));
        }, error => Debug.LogError("SWING STAR > PlayFab title data failed: " + error.GenerateErrorReport()));
    }

    public void SaveLevel(LevelConfig levelConfig, Action<bool> onSaved)
    {
        var request = new SetTitleDataRequest { Key = LEVEL_PREFIX + levelConfig.Id, Value = JsonUtility.ToJson(levelConfig) };
        PlayFabAdminAPI.SetTitleData(request, result => onSaved(true), error =>
        {
            Debug.LogError("SWING STAR > Saving the level failed: " + error.GenerateErrorReport());
            onSaved(false);
        });
    }
}
