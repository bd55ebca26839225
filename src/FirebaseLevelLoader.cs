using System;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Levels, physics and the interstitial cooldown from Firebase Remote Config; the bundled levels when
/// the fetch fails.
/// </summary>
public class FirebaseLevelLoader : LevelGateway
{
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
        RemoteLevelData.Read(remoteConfig.GetKeysByPrefix(RemoteLevelData.LEVEL_PREFIX), key => remoteConfig.GetValue(key).StringValue, onLoaded);
    }
}
