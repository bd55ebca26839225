/*
 * Logs in to PlayFab under one fixed custom ID, creating the account if needed, then passes every
 * title-data entry to RemoteLevelData.Read, which builds the level list and the configs. GetLevels
 * logs in on demand and calls itself again once connected. SaveLevel writes one level as JSON
 * through the admin API.
 */
using System;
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
    /// Logs in first when needed.
    /// </summary>
    public void GetLevels(Action<LevelConfigRetriever, PhysicsConfig> onLoaded)
    {
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            Connect(isConnected =>
            {
                if (isConnected)
                {
                    // If the login fails, onLoaded is never called; Connect only logs the failure.
                    GetLevels(onLoaded);
                }
            });
            return;
        }

        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result =>
        {
            // On a title-data error only a log line is written, and onLoaded is not called.
            RemoteLevelData.Read(result.Data.Keys, key => result.Data[key], onLoaded);
        }, error => Debug.LogError("SWING STAR > PlayFab title data failed: " + error.GenerateErrorReport()));
    }

    public void SaveLevel(LevelConfig levelConfig, Action<bool> onSaved)
    {
        // A level with Id 7 is saved under the key Level_7, the form that Read parses back into
        // the level list.
        var request = new SetTitleDataRequest { Key = RemoteLevelData.LEVEL_PREFIX + levelConfig.Id, Value = JsonUtility.ToJson(levelConfig) };
        PlayFabAdminAPI.SetTitleData(request, result => onSaved(true), error =>
        {
            Debug.LogError("SWING STAR > Saving the level failed: " + error.GenerateErrorReport());
            onSaved(false);
        });
    }
}
