/*
 * Drives the game scene through Play commands and checks it through Play.Get strings and objects
 * reached with Host.Get or Engine.FindAll. Each test starts the program anew with Play.Start, as a
 * release or development build, adding a PlayFab title copy or a preferences file when needed. The
 * last test starts twice on one preferences file, so the second run's values must come through it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5, 6, 7 and 10: pause, market, cheat menu and what survives a restart.</summary>
public class AppFlowTests
{
    [Fact]
    public void PauseStopsPhysicsUntilClosed()
    {
        Play.Start("game");
        Play.Run("wait 30", "click pause");
        // Taken right after pausing: the avatar must hold this position over the next wait and
        // leave it once resumed.
        var at = Play.Get("avatar");
        Play.Run("wait 10");
        Assert.Equal("yes", Play.Get("paused"));
        Assert.Equal(at, Play.Get("avatar"));

        Play.Run("click resume", "wait 5");
        Assert.Equal("no", Play.Get("paused"));
        Assert.NotEqual(at, Play.Get("avatar"));
    }

    [Fact]
    public void MarketMarksStoresAndAppliesThemesAndSkins()
    {
        Play.Start("game");
        Play.Run("wait 30", "click market");
        Assert.Equal("open", Play.Get("market"));
        Assert.True(Host.Get<UnityEngine.UI.Image>(Host.MarketSlots[0], "Selected").gameObject.activeSelf);
        Assert.Equal(GameScene.THEME_COUNT, Host.MarketSlots.Count(s => s.gameObject.activeSelf));

        Play.Run("slot 2");
        Assert.Equal("2", Play.Get("theme"));
        // Slot 2 gives theme 2 but the sprite theme3-background, so these names count from one
        // while slots count from zero; skin slot 5 likewise maps to Avatar6.
        Assert.Equal("theme3-background", Host.Get<SpriteRenderer>(Host.Level, "Background").sprite.name);

        Play.Run("click skins", "slot 5");
        Assert.Equal("5", Play.Get("skin"));
        Assert.Equal("2", Play.Get("theme"));
        Assert.Equal(GameScene.SKIN_COUNT, Host.MarketSlots.Count(s => s.gameObject.activeSelf));
        var renderer = Host.Get<Avatar>(Host.Level, "Avatar").AvatarRenderer;
        // Assert.Same checks identity, so the private _activeSkin must be the very object
        // Resources.Load returns.
        Assert.Same(Resources.Load<com.lorsaro.theme.AvatarAnimationData>("AvatarSkins/Avatar6"), Host.Get<object>(renderer, "_activeSkin"));

        Play.Run("click themes");
        // The Selected mark now sits on slot 2, following the stored theme rather than the first
        // slot.
        Assert.True(Host.Get<UnityEngine.UI.Image>(Host.MarketSlots[2], "Selected").gameObject.activeSelf);
        Play.Run("click market-close");
        Assert.Equal("closed", Play.Get("market"));
    }

    [Fact]
    public void CheatMenuChoosesReloadsAndReplaysLevels()
    {
        var title = Play.PlayFabCopy();
        // The title copy gets a Level_2 that is Level_1 with Id 2 and loses Level_3, so the
        // dropdown has two entries.
        File.WriteAllText(Path.Combine(title, "Level_2.json"), File.ReadAllText(Path.Combine(title, "Level_1.json")).Replace("\"Id\": 1", "\"Id\": 2"));
        File.Delete(Path.Combine(title, "Level_3.json"));
        Play.Start("game", dev: true, playfab: title);
        Play.Run("wait 20", "next off", "level 1");
        Assert.Equal(2, Host.LevelDropdown.options.Count);
        Play.Run(Play.FinishLevel1(true));
        Assert.Equal("1", Play.Get("step"));
        Assert.Equal("2", Play.Get("level"));

        Play.Run("next on", "level 0");
        Play.Run(Play.FinishLevel1(true));
        Assert.Equal("2", Play.Get("level"));
        Assert.Equal(1, Host.LevelDropdown.value);

        Play.Run("level 0", "click levels");
        Assert.Equal("0", Play.Get("step"));
        Assert.Equal("1", Play.Get("level"));

        var reload = Host.Buttons["reload"];
        Play.Run("click reload");
        // Reload stays disabled until the wait ends, and level 1 is still loaded afterwards.
        Assert.False(reload.interactable);
        Play.Run("wait 5");
        Assert.True(reload.interactable);
        Assert.Equal("1", Play.Get("level"));
        Assert.True(Engine.FindAll<CheatView>().Single().gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CheatMenuAndDevelopmentLabelShowOnlyInDevelopmentBuilds(bool development)
    {
        Play.Start("game", dev: development, playfab: Play.PlayFabCopy());
        Play.Run("wait 30");
        Assert.Equal(development, Engine.FindAll<CheatView>().Single().gameObject.activeSelf);
        Assert.Equal(development, Host.Get<TMPro.TextMeshProUGUI>(Engine.FindAll<LoadingView>().Single(), "DevelopmentLabel").gameObject.activeSelf);
    }

    [Fact]
    public void StepThemeAndSkinSurviveARestartOfTheProgram()
    {
        var prefs = Play.TempFile();
        Play.Start("game", dev: true, prefs: prefs, playfab: Play.PlayFabCopy());
        Play.Run("wait 30", "level 2", "click market", "slot 1", "click skins", "slot 4");

        // No dev flag or title here, so step 2 (level Id 3), theme 1 and skin 4 have to be read
        // back from the prefs file.
        Play.Start("game", prefs: prefs);
        Play.Run("wait 30");
        Assert.Equal("2", Play.Get("step"));
        Assert.Equal("3", Play.Get("level"));
        Assert.Equal("1", Play.Get("theme"));
        Assert.Equal("4", Play.Get("skin"));
    }
}
