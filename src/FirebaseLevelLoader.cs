using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Levels, physics and the interstitial cooldown from Firebase Remote Config; the bundled levels when
/// the fetch fails.
/// </summary>
public class FirebaseLevelLoader : LevelGateway
{
    private const string LEVEL_PREFIX = "Level_";
    private const string PHYSICS_KEY = "Physics";
    private const string INTERSTITIAL_COOLDOWN_KEY = "InterstitialCooldown";

    private readonly OfflineLevelLoader _offlineLevelLoader;
    private readonly Storage _storage;
    private bool _isFetched;

    public FirebaseLevelLoader(OfflineLevelLoader offlineLevelLoader, Storage storage)
    {
        _offlineLevelLoader = offlineLevelLoader;
        _storage = storage;
    }

    /// <summary>
    /// Calls back once the fetch has ended, whether or not it succeeded.
    /// </summary>
    public void Setup(Action<bool> onCompleted)
    {
        FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync().ContinueWithOnMainThread(task =>
        {
            _isFetched = task.IsCompletedSuccessfully;
            if (_isFetched)
            {
                _storage.InterstitialCooldown = (float)FirebaseRemoteConfig.DefaultInstance.GetValue(INTERSTITIAL_COOLDOWN_KEY).DoubleValue;
            }
            else
            {
                Debug.LogError("SWING STAR > Firebase fetch failed, playing the bundled levels");
            }

            onCompleted(_isFetched);
        });
    }

    public void GetLevels(Action<LevelConfigRetriever, PhysicsConfig> onLoaded)
    {
        if (!_isFetched)
        {
            _offlineLevelLoader.GetLevels(onLoaded);
            return;
        }

        var remoteConfig = FirebaseRemoteConfig.DefaultInstance;
        var levels = remoteConfig.GetKeysByPrefix(LEVEL_PREFIX)
                                 .Select(key => int.Parse(key.Substring(LEVEL_PREFIX.Length)))
                                 .OrderBy(level => level)
                                 .ToList();
        var retriever = new LevelConfigRetriever(new LevelList { Levels = levels });
        foreach (var level in levels)
        {
            retriever.SetLevelConfig(JsonUtility.FromJson<LevelConfig>(remoteConfig.GetValue(LEVEL_PREFIX + level).StringValue));
        }

        onLoaded(retriever, JsonUtility.FromJson<PhysicsConfig>(remoteConfig.GetValue(PHYSICS_KEY).StringValue));
    }
}
