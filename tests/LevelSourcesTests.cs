/*
 * Checks where level configs come from and the ads and tracking around them:
 * LevelConfigRetriever's wrap and cache, Firebase remote config against bundled levels, the
 * PlayFab title in development builds, the interstitial cooldown and Adjust events. Tests that
 * build objects directly start the samples scene first. The assembly attribute runs tests one at a
 * time, as they share static state such as VectorLine.Lines, Advertisement.ShownCount and
 * Adjust.TrackedEvents.
 */
using System.Collections.Generic;
using System.IO;
using com.adjust.sdk;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Jobs 8 and 9: where the levels come from, ads and tracking.</summary>
public class LevelSourcesTests
{
    [Fact]
    public void LevelStepsWrapAroundTheListAndConfigsAreCached()
    {
        Host.Start("samples");
        var retriever = new LevelConfigRetriever(new LevelList { Levels = new List<int> { 1, 2, 3 } });

        var first = retriever.GetLevelConfig(0);
        // With three levels, step 4 wraps to index 1 (Id 2) and step 3 to index 0, which returns
        // the cached object of step 0.
        Assert.Equal(2, retriever.GetLevelConfig(4).Id);
        Assert.Same(first, retriever.GetLevelConfig(3));
        retriever.SetLevelConfig(new LevelConfig { Id = 1 });
        // SetLevelConfig with Id 1 replaces that cached entry.
        Assert.NotSame(first, retriever.GetLevelConfig(0));
    }

    [Fact]
    public void FirebaseLevelsAndCooldownAreUsedWhenItAnswers()
    {
        var levels = Play.Repo("src/StreamingAssets/Levels/");
        var config = Play.TempFile();
        // Level_1 renamed to Id 7 is the only level in this answer, so playing 7 shows the remote
        // levels were used.
        File.WriteAllText(config, "{\"InterstitialCooldown\": 99, \"Physics\": " + File.ReadAllText(levels + "Physics.json")
            + ", \"Level_7\": " + File.ReadAllText(levels + "Level_1.json").Replace("\"Id\": 1", "\"Id\": 7") + "}");
        Play.Start("game", firebase: config);
        Play.Run("wait 30");

        Assert.Equal("7", Play.Get("level"));
        Assert.Equal(99f, new UnityStorage().InterstitialCooldown);
        Assert.Equal(99f, AdManager.interstitialCooldown);
    }

    [Fact]
    public void BundledLevelsArePlayedWhenFirebaseFails()
    {
        var config = Play.TempFile();
        File.WriteAllText(config, "not json");
        var log = Play.Start("game", firebase: config) + Play.Run("wait 30");

        Assert.Contains("Firebase fetch failed", log);
        // The unparsable answer falls back to bundled level 1 and a cooldown of 30.
        Assert.Equal("1", Play.Get("level"));
        Assert.Equal(30f, AdManager.interstitialCooldown);
    }

    [Fact]
    public void DevelopmentBuildsPlayThePlayFabTitleAndWaitWithoutIt()
    {
        var title = Play.PlayFabCopy();
        File.Delete(Path.Combine(title, "Level_1.json"));
        Play.Start("game", dev: true, playfab: title);
        Play.Run("wait 30");
        Assert.Equal("2", Play.Get("level"));
        // With Level_1 deleted the first level is Id 2, which is the second word of the first
        // dropdown entry.
        Assert.Equal("2", Host.LevelDropdown.options[0].text.Split(' ')[1]);

        var log = Play.Start("game", dev: true) + Play.Run("wait 30");
        Assert.Contains("PlayFab login failed", log);
        Assert.Equal("shown", Play.Get("loading"));
    }

    [Fact]
    public void InterstitialsKeepTheirCooldownAndClicksAreTracked()
    {
        Play.Start("game");
        Play.Run(Play.FinishLevel1());
        Assert.Equal(1, Advertisement.ShownCount);
        Assert.Contains("<ADJUST_EVENT_TOKEN_INTERSTITIALS_SHOWN>", Adjust.TrackedEvents);
        Play.Run("click ad");
        Assert.Contains("<ADJUST_EVENT_TOKEN_INTERSTITIALS_CLICKED>", Adjust.TrackedEvents);

        var ads = Engine.FindAll<AdManager>()[0];
        ads.ShowInterstitial();
        // A second call right away is held back by the cooldown; only after wait 1800 does another
        // show.
        Assert.Equal(1, Advertisement.ShownCount);
        Play.Run("wait 1800");
        ads.ShowInterstitial();
        Assert.Equal(2, Advertisement.ShownCount);
    }

    [Fact]
    public void OnlyTheTablesStepsSendALevelEvent()
    {
        Host.Start("samples");
        var tracker = new Tracker();
        tracker.TrackLevelFinished(9);
        Assert.Empty(Adjust.TrackedEvents);
        tracker.TrackLevelFinished(18);
        Assert.Equal(new[] { "<ADJUST_EVENT_TOKEN_LEVEL_18>" }, Adjust.TrackedEvents);
    }
}
