/*
 * Runs the level editor on a fresh PlayFab title copy and checks loading, editing, view controls,
 * error logging and saving through Play commands and the editor's private _activeLevel; the last
 * test drives the samples scene and its Vectrosity lines. Open starts the editor on a new copy,
 * waits 3 and returns the copy's folder so a test can read what was saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 to 16: the level editor on a PlayFab title, and the Vectrosity samples.</summary>
public class EditorTests
{
    private static string Open()
    {
        var title = Play.PlayFabCopy();
        Play.Start("editor", playfab: title);
        Play.Run("wait 3");
        return title;
    }

    private static LevelConfig Active => Host.Get<LevelConfig>(EditorScene.Editor, "_activeLevel");

    [Fact]
    public void LoadsTheStoredLevelAndAnotherWhenChosen()
    {
        Open();
        Assert.Equal("1", Play.Get("level"));
        Assert.Equal("4/4", Play.Get("hooks"));
        Assert.Equal(3, Host.LevelDropdown.options.Count);

        Play.Run("hold forward", "wait 10", "let forward", "level 2");
        // Dropdown entry 2 is level Id 3, and loading it must put the camera back at 0.00 after
        // holding forward.
        Assert.Equal("3", Play.Get("level"));
        Assert.Equal("5/5", Play.Get("hooks"));
        Assert.Equal("0.00", Play.Get("camera"));
    }

    [Fact]
    public void CreatesHooksAndDrawsSnappedTerrainWithUndo()
    {
        Open();
        Play.Run("click hook");
        Assert.Equal("5/5", Play.Get("hooks"));

        Play.Run("click snap", "click terrain", "tap 1 -2", "tap 3 -1.8", "tap 4 1", "click undo", "tap 5 -2.3", "click terrain");
        Assert.Equal("2/2", Play.Get("drawables"));
        var terrain = Active.Terrain.Last();
        // Undo must drop the (4,1) tap, leaving two segments through (1,-2), (3,-1.8) and
        // (5,-2.3); with snap both round to rotation 0, and the first is 17.52 × |(2,0.2)| ≈ 17.52
        // × 2.01 ≈ 35.21 long.
        Assert.Equal(new[] { 0f, 0f }, terrain.Elements.Select(e => (float)System.Math.Round(e.Rotation, 2)));
        Assert.Equal(17.52f * new Vector2(2, 0.2f).magnitude, terrain.Elements[0].Length, 3);
        Assert.Equal("Terrain", Host.Get<TMPro.TextMeshProUGUI>(EditorScene.Editor, "TerrainButtonLabel").text);
    }

    [Fact]
    public void RemovesDuplicatesAndDragsElements()
    {
        Open();
        Play.Run("click remove", "tap 2 3");
        Assert.Equal("3/3", Play.Get("hooks"));
        Play.Run("click duplicate", "tap 6 3", "click duplicate", "tap -1.5 -3");
        Assert.Equal("4/4", Play.Get("hooks"));
        Assert.Equal("2/2", Play.Get("drawables"));
        Assert.Equal(-1f, Active.Terrain[1].X);
        Assert.Equal(Active.Terrain[0].Elements[0].Length, Active.Terrain[1].Elements[0].Length);

        Play.Run("drag 10 3 11 2");
        Assert.True(new Vector3(11, 2, 0) == Host.Level.Hooks.Single(h => h.Id == 2).transform.position);
    }

    [Fact]
    public void ZoomsMovesResetsAndShowsTheGrid()
    {
        Open();
        Play.Run("hold zoom-in", "wait 5", "let zoom-in", "hold back", "wait 5", "let back");
        // The expected values imply 0.2 of size per wait of zoom (5 to 4 in five waits, 4 to 6 in
        // ten) and 0.08 of camera per wait of back.
        Assert.Equal("4.00", Play.Get("size"));
        Assert.Equal("-0.40", Play.Get("camera"));
        Play.Run("hold zoom-out", "wait 10", "let zoom-out", "click grid");
        Assert.Equal("6.00", Play.Get("size"));
        Assert.Equal("on", Play.Get("grid"));
        Assert.Equal("240", Play.Get("lines"));

        Play.Run("click reset-view", "click grid");
        Assert.Equal("5.00", Play.Get("size"));
        Assert.Equal("0.00", Play.Get("camera"));
        Assert.Equal("0", Play.Get("lines"));

        Play.Run("hold zoom-in", "wait 60", "let zoom-in");
        // Sixty waits at 0.2 would take 5 below zero, so the size must stop above it.
        Assert.True(float.Parse(Play.Get("size")) > 0);
    }

    [Fact]
    public void AThrowingClickIsLoggedAndTheNextCommandRuns()
    {
        Play.Start("editor");
        // Without a PlayFab title, clicking hook throws; the error is logged and counted once, and
        // the next command still runs.
        var log = Play.Run("wait 3", "click hook", "state");
        Assert.Contains("Error: NullReferenceException", log);
        Assert.Equal(1, Engine.ExceptionCount);
        Assert.Equal("0/0", Play.Get("hooks"));
    }

    [Fact]
    public void SavesTheSceneIntoTheTitleForTheNextDevelopmentGame()
    {
        var title = Open();
        Play.Run("click hook", "drag 0 1 0.5 1.5", "click save");
        Assert.Equal("\"SAVING...\"", Play.Get("save"));
        Play.Run("wait 2");
        Assert.Equal("\"Save Level\"", Play.Get("save"));
        var saved = JsonUtility.FromJson<LevelConfig>(File.ReadAllText(Path.Combine(title, "Level_1.json")));
        Assert.Equal(5, saved.Hooks.Count);
        // The drag from (0,1) to (0.5,1.5) must show up as SpawnX 0.5 in the saved file.
        Assert.Equal(0.5f, saved.SpawnX, 3);

        Play.Start("game", dev: true, playfab: title);
        Play.Run("wait 30");
        Assert.Equal(5, Host.Level.Hooks.Count);
    }

    [Fact]
    public void SamplesMakeTheirLinesAndDraggingMovesTheCurve()
    {
        Play.Start("samples");
        Play.Run("wait 1");
        // Each line holds either 2D or 3D points, so the count falls back to points3 when points2
        // is null.
        Assert.Equal(new[] { 51, 2, 2, 2, 24 }, Vectrosity.VectorLine.Lines.Select(l => l.points2?.Count ?? l.points3.Count));

        Play.Run("drag 100 300 300 200");
        Assert.Equal("(300.00, 200.00)", Play.Get("curve-start"));
        // The curve start is kept in screen pixels, while the control point sits at pixels over
        // the 750 x 1334 screen: 300/750 = 0.4, 200/1334 ≈ 0.15.
        Assert.True(new Vector3(300f / 750, 200f / 1334, 0) == Engine.FindAll<CurvePointControl>()[0].transform.position);
    }
}
