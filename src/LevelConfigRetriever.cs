/*
 * Maps a level step to a level number through the level list. On first use it reads that level's
 * JSON from the streaming assets folder, parses it and caches the config by level number.
 * SetLevelConfig replaces the cached entry under the config's own Id.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelConfigRetriever
{
    private Dictionary<int, LevelConfig> _levelConfigs;
    private readonly LevelList _levelsListConfig;

	public LevelConfigRetriever(LevelList levelsListConfig)
    {
        _levelsListConfig = levelsListConfig;
        _levelConfigs = new Dictionary<int, LevelConfig>();
    }

    public LevelList LevelList
    {
	    get
	    {
		    return _levelsListConfig;
	    }
    }

    public LevelConfig GetLevelConfig(int levelStep)
    {
        // Steps wrap around the list: with 5 levels, step 7 reads entry 2.
        int levelNo = _levelsListConfig.Levels[levelStep % _levelsListConfig.Levels.Count];

        if(_levelConfigs.ContainsKey(levelNo))
        {
            return _levelConfigs[levelNo];
        }
		
		string path = Application.streamingAssetsPath + "/Levels/Level_" + levelNo + ".json";
        var levelConfigString = ReadPath(path);
        LevelConfig config = JsonUtility.FromJson<LevelConfig>(levelConfigString);
        _levelConfigs.Add(levelNo, config);

        return config;
    }

    public void SetLevelConfig(LevelConfig levelConfig)
    {
        _levelConfigs[levelConfig.Id] = levelConfig;
    }

    private static string ReadPath(string path)
	{
		Debug.Log("SWING STAR > Reading " + path);
		
		// Android reads streaming assets through WWW; every other platform reads the file
		// directly.
		return Application.platform == RuntimePlatform.Android ? ReadForAndroid(path) : ReadForIOS(path);
	}

	private static string ReadForIOS(string path)
	{
		// A missing file gives an empty string.
		return System.IO.File.Exists(path) ? System.IO.File.ReadAllText (path) : string.Empty;
	}

	private static string ReadForAndroid (string path)
	{
		WWW www = new WWW (path);

		// Spins until the request completes, which blocks the calling thread.
		while ((!www.isDone))
		{
		}
		return www.text;
	}
}
