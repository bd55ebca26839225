/*
 * Tests that drive the example host by typed commands and check what it shows. Every test but the
 * rope-angle one first calls Play.Start, which fills the storage variables and starts the host.
 * Frames then pass through commands such as "wait N", "press", "release" and "click restart".
 * Results are read back from the printed state line with Play.Get, or from scene objects through
 * Host.Get and Engine.FindAll. Because the host is static, each test depends on Play.Start
 * resetting it.
 */
using System.Linq;
using com.adjust.sdk;
using UnityEngine;
using Vectrosity;
using Xunit;

/// <summary>Jobs 1 to 4: start, swing, finish and fail, in the game scene the example builds.</summary>
public class PlayTests
{
    [Fact]
    public void StartPlaysTheStoredStepWithHudTutorialAndDancers()
    {
        var prefs = Play.TempFile();
        // A stored CurrentLevelStep of 1 is expected to show as level 2 and hud 2/3 below.
        System.IO.File.WriteAllText(prefs, "{\"CurrentLevelStep\":\"1\"}");
        // The 40 frames cover the opening fall that a program start needs before play.
        var log = Play.Start("game", prefs: prefs) + Play.Run("wait 40");

        Assert.Contains("Analytics: app_start", log);
        Assert.Equal("2", Play.Get("level"));
        Assert.Equal("2/3", Play.Get("hud"));
        Assert.Equal("closed", Play.Get("loading"));
        // Exactly one tutorial view may exist; only its Level2 child should be active for this
        // step.
        var tutorial = Engine.FindAll<TutorialView>().Single();
        Assert.True(Host.Get<GameObject>(tutorial, "Level2").activeSelf);
        Assert.False(Host.Get<GameObject>(tutorial, "Level1").activeSelf);
        Assert.All(Host.Level.Dancers, d => Assert.NotNull(Host.Get<SpriteRenderer>(d, "SpriteRenderer").sprite));
    }

    [Fact]
    public void HoldingGrabsTheHookAheadAndLettingGoFlies()
    {
        Play.Start("game");
        Play.Run("wait 40");
        Assert.EndsWith("hook-ready", Host.Level.Hooks[0].GetComponent<SpriteRenderer>().sprite.name);

        // Two frames after the press, the avatar should hang on hook 0, the hook ahead.
        Play.Run("press", "wait 2");
        Assert.Equal("0", Play.Get("hook"));
        var rope = Host.Level.Hooks[0].GetComponent<SpringJoint2D>();
        var length = rope.distance;
        Play.Run("wait 20");
        // Twenty frames of holding shorten the rope by 0.5, compared to three decimals.
        Assert.Equal(length - 0.5f, rope.distance, 3);
        Assert.EndsWith("hook-active", Host.Level.Hooks[0].GetComponent<SpriteRenderer>().sprite.name);
        // The rope is drawn as one line; releasing must remove it, as checked below.
        Assert.Single(VectorLine.Lines);

        Play.Run("wait 23", "release", "wait 10");
        Assert.Equal("-", Play.Get("hook"));
        Assert.Empty(VectorLine.Lines);
        // The camera and fill values parse as floats; flying forward moves them past 3 and 0.2.
        Assert.True(float.Parse(Play.Get("camera")) > 3);
        Assert.True(float.Parse(Play.Get("fill")) > 0.2f);
    }

    [Fact]
    public void TheRollingAvatarShowsEveryFrameOfItsSequence()
    {
        Play.Start("game");
        Play.Run("wait 70");
        // Samples eight consecutive frames, enough for the roll sequence to cycle through its four
        // frames.
        var frames = Enumerable.Range(0, 8).Select(_ => { Play.Run("wait 1"); return Play.Get("sprite"); }).ToList();
        // Only the suffix after the last dash is compared, deduplicated and sorted.
        Assert.Equal(new[] { "roll0", "roll1", "roll2", "roll3" }, frames.Select(f => f.Split('-').Last()).Distinct().OrderBy(f => f));

        Play.Run("press", "wait 45", "release");
        frames = Enumerable.Range(0, 6).Select(_ => { Play.Run("wait 1"); return Play.Get("sprite"); }).ToList();
        // After letting go, four of the next six frames should belong to the to-air transition.
        Assert.Equal(4, frames.Count(f => f.Contains("-to-air")));
    }

    [Fact]
    public void PressingWithNoHookInSightKeepsFlyingGravity()
    {
        var levels = Play.Repo("src/StreamingAssets/Levels/");
        var config = Play.TempFile();
        // Builds a remote config holding Physics and Level_1, with the Hooks array of the level
        // replaced by an empty one, so no hook can be grabbed.
        System.IO.File.WriteAllText(config, "{\"Physics\": " + System.IO.File.ReadAllText(levels + "Physics.json") + ", \"Level_1\": "
            + System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(levels + "Level_1.json"), @"""Hooks"": \[[^\]]*\]", "\"Hooks\": []") + "}");
        Play.Start("game", firebase: config);
        Play.Run("wait 40", "press", "wait 2", "release", "wait 1");
        Assert.Equal("-", Play.Get("hook"));
        // A failed grab must leave the gravity at -9.81.
        Assert.Equal(-9.81f, Physics2D.gravity.y, 3);
    }

    [Fact]
    public void RopeAnglesPutTheAvatarBelowAt180AndToTheRightAt270()
    {
        var calculator = new MiratraUtils.AngleCalculator();
        // Angles run counterclockwise from straight up: below is 180, right 270, left 90, above 0.
        Assert.Equal(180f, calculator.CalculateAngleBetween(Vector3.zero, new Vector3(0, -2, 0)), 3);
        Assert.Equal(270f, calculator.CalculateAngleBetween(Vector3.zero, new Vector3(2, 0, 0)), 3);
        Assert.Equal(90f, calculator.CalculateAngleBetween(Vector3.zero, new Vector3(-2, 0, 0)), 3);
        Assert.Equal(0f, calculator.CalculateAngleBetween(new Vector3(1, 1, 0), new Vector3(1, 3, 0)), 3);
        // Rotating (0,3) by 90 degrees about (0,2) turns offset (0,1) into (-1,0), giving (-1,2);
        // Unity's == tolerates small float error.
        Assert.True(new Vector3(-1, 2, 0) == calculator.RotatePointAroundPivot(new Vector3(0, 3, 0), new Vector3(0, 2, 0), new Vector3(0, 0, 90)));
    }

    [Fact]
    public void FinishingLevel1SlowsDownThenFadesIntoTheNextStoredLevel()
    {
        Play.Start("game");
        // Plays the first 21 input lines of level 1, then 40 frames, which should carry the avatar
        // past x 16 and brake it to under 0.2.
        Play.Run(Play.FinishLevel1().Take(21).Append("wait 40").ToArray());
        Assert.Equal("1", Play.Get("level"));
        Assert.True(float.Parse(Play.Get("avatar").Trim('(').Split(',')[0]) > 16);
        Assert.InRange(Host.Get<Avatar>(Host.Level, "Avatar").Body.velocity.x, 0, 0.2f);

        // The 160 frames let the fade finish and load the next stored level.
        Play.Run("wait 160");
        Assert.Equal("1", Play.Get("step"));
        Assert.Equal("2", Play.Get("level"));
        Assert.Equal("2/3", Play.Get("hud"));
        Assert.Equal(1, new UnityStorage().CurrentLevelStep);
        Assert.Contains("<ADJUST_EVENT_TOKEN_LEVEL_0>", Adjust.TrackedEvents);
    }

    [Fact]
    public void FallingOutRestartsAtOnceAndTheRestartButtonRestarts()
    {
        Play.Start("game");
        Play.Run("wait 30");
        var restarts = 0;
        // The handler is subscribed at frame 30, so any restart counted afterwards comes from the
        // fall.
        Host.Level.OnLevelRestarted += c => restarts++;
        Play.Run("wait 30");
        Assert.Equal(0, restarts);
        Play.Run("wait 40");
        // The fall-out restart lands between frames 60 and 100.
        Assert.Equal(1, restarts);
        Assert.True(Play.Y("avatar") > 0);

        Play.Run("wait 20", "click restart");
        Assert.Equal(2, restarts);
        // A restart puts the avatar back at (0, 1).
        Assert.Equal("(0.00, 1.00)", Play.Get("avatar"));
    }

    [Fact]
    public void KillerFreezesTheAvatarAndRestartsAfterOneSecond()
    {
        var prefs = Play.TempFile();
        // Step 2 holds a killer that the avatar reaches within 70 frames.
        System.IO.File.WriteAllText(prefs, "{\"CurrentLevelStep\":\"2\"}");
        Play.Start("game", prefs: prefs);
        Play.Run("wait 70");
        var frozen = Play.Get("avatar");
        Assert.Equal("(0.00, 0.00)", Play.Get("velocity"));

        Play.Run("wait 40");
        Assert.Equal(frozen, Play.Get("avatar"));
        Play.Run("wait 30");
        Assert.True(Play.Y("avatar") > 0);

        // Hit again; the fall-out trigger of the same step comes after it, then the restart button.
        var restarts = 0;
        Host.Level.OnLevelRestarted += c => restarts++;
        Play.Run("wait 60");
        frozen = Play.Get("avatar");
        var avatar = Host.Get<Avatar>(Host.Level, "Avatar");
        // Fires the fall-out trigger by hand while the avatar is frozen; no restart may follow
        // within 10 frames.
        Engine.SendMessage(Host.Get<OutOfGame>(Host.Level, "OutOfGame").gameObject, "OnTriggerEnter2D", avatar.GetComponent<Collider2D>());
        Play.Run("wait 10");
        Assert.Equal(frozen, Play.Get("avatar"));
        Assert.Equal(0, restarts);
        Play.Run("click restart", "wait 55");
        Assert.Equal(1, restarts);
    }

    [Fact]
    public void ObstacleDropsTheRopeAndCutsTheSpeedAndJumperThrowsUp()
    {
        var prefs = Play.TempFile();
        System.IO.File.WriteAllText(prefs, "{\"CurrentLevelStep\":\"1\"}");
        Play.Start("game", prefs: prefs);
        Play.Run("wait 40", "press", "wait 2");
        var body = Host.Get<Avatar>(Host.Level, "Avatar").Body;
        var speed = 0f;
        // Steps one frame at a time while hook 0 is held, at most 60 frames, keeping the last x
        // speed before the obstacle dropped the rope.
        for (var i = 0; i < 60 && Play.Get("hook") == "0"; i++)
        {
            speed = body.velocity.x;
            Play.Run("wait 1");
        }
        Assert.Equal("-", Play.Get("hook"));
        // The obstacle should leave about a tenth of that speed, from 0.09 to 0.11 times.
        Assert.InRange(body.velocity.x, speed * 0.09f, speed * 0.11f);

        var thrown = false;
        // The jumper is detected by any frame in which the vertical velocity rises.
        for (var i = 0; i < 60 && !thrown; i++)
        {
            var before = body.velocity.y;
            Play.Run("wait 1");
            thrown = body.velocity.y > before;
        }
        Assert.True(thrown);
    }
}
