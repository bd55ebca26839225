// The level editor's scene as its scene file would build it: camera, level with its builders,
// dropdowns, labels, buttons, pressable buttons and the grid renderer. Art is blank.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static class EditorScene
{
    public static MonoBehaviour Editor;

    public static void Build()
    {
        var camera = Add<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        var level = GameScene.BuildLevel(camera, GameScene.BuildSkins());

        var canvas = Make("Canvas").transform;
        var grid = Add<GridRenderer>("GridRenderer", canvas);
        Set(grid, "Label", Label("GridLabel", grid.transform, "Grid : OFF"));
        Set(grid, "darkColor", Color.black);
        Set(grid, "lightColor", new Color(0.7f, 0.7f, 0.7f));

        var editor = Make("LevelEditor").AddComponent<LevelEditor>();
        Editor = editor;
        Set(editor, "MainCamera", camera);
        Set(editor, "Level", level);
        var dropdown = Add<LevelSelectDropdown>("LevelSelectDropdown", canvas);
        Add<Scrollbar>("Scrollbar", dropdown.transform);
        Set(editor, "LevelSelectDropdown", dropdown);
        LevelDropdown = dropdown;
        Button("levels", canvas, () => dropdown.OnPointerClick(Pointer(Vector2.zero)));

        var save = Button("save", canvas, editor.HandleSaveTapped);
        Set(editor, "SaveButton", save);
        Set(editor, "SaveLabel", Label("SaveLabel", save.transform, "Save Level"));
        foreach (var (name, field) in new[] { ("forward", "MoveForward"), ("back", "MoveBackward"), ("zoom-in", "ZoomIn"), ("zoom-out", "ZoomOut") })
        {
            Holds[name] = Add<PressableButton>(name, canvas);
            Set(editor, field, Holds[name]);
        }
        Set(editor, "DeleteElementLabel", Label("DeleteLabel", Button("remove", canvas, editor.HandleRemoveElementClicked).transform));
        Set(editor, "DuplicateElementLabel", Label("DuplicateLabel", Button("duplicate", canvas, editor.HandleDuplicateTapped).transform));
        Set(editor, "TerrainButton", Button("terrain", canvas, editor.HandleNewTerrainTapped));
        Set(editor, "ObstacleButton", Button("obstacle", canvas, editor.HandleNewObstacleTapped));
        Set(editor, "JumperButton", Button("jumper", canvas, editor.HandleNewJumperTapped));
        Set(editor, "KillerButton", Button("killer", canvas, editor.HandleNewKillerTapped));
        Set(editor, "TerrainButtonLabel", Label("TerrainLabel", Buttons["terrain"].transform));
        Set(editor, "ObstacleButtonLabel", Label("ObstacleLabel", Buttons["obstacle"].transform));
        Set(editor, "JumperButtonLabel", Label("JumperLabel", Buttons["jumper"].transform));
        Set(editor, "KillerButtonLabel", Label("KillerLabel", Buttons["killer"].transform));
        Set(editor, "SnapLabel", Label("SnapLabel", Button("snap", canvas, editor.HandleToggleSnap).transform));
        Button("hook", canvas, editor.HandleNewHookTapped);
        Button("grid", canvas, editor.ToggleGrid);
        Button("undo", canvas, editor.UndoTerrainDraw);
        Button("reset-view", canvas, editor.HandleResetViewTapped);
        var create = Add<TMP_Dropdown>("CreateObjectDropdown", canvas);
        create.AddOptions(new List<string> { "Create", "Hook", "Platform" });
        Set(editor, "CreateObjectDropdown", create);
        Set(editor, "GridRenderer", grid);
        Set(editor, "CreatablePrefabs", new List<GameObject>());
        Set(editor, "Theme", GameScene.BuildTheme(1));

        State = () =>
        {
            var active = Get<LevelConfig>(editor, "_activeLevel");
            return "state scene=editor step=" + new UnityStorage().CurrentLevelStep
                + " level=" + (active == null ? "-" : active.Id.ToString())
                + " hooks=" + (active == null ? 0 : active.Hooks.Count) + "/" + (level.Hooks?.Count ?? 0)
                + " drawables=" + (active == null ? 0 : active.Terrain.Count + active.Obstacle.Count + active.Jumper.Count + active.Killer.Count)
                + "/" + (level.AllDrawables?.Count ?? 0)
                + " camera=" + F(camera.transform.position.x) + " size=" + F(camera.orthographicSize)
                + " grid=" + Get<TextMeshProUGUI>(grid, "Label").text.Replace("Grid : ", "").ToLowerInvariant()
                + " lines=" + Vectrosity.VectorLine.Lines.Count
                + " save=\"" + Get<TextMeshProUGUI>(editor, "SaveLabel").text + "\"";
        };
    }

    /// <summary>A tap at a world point: the active builder's next vertex, else the element there.</summary>
    public static void Tap(Vector2 point)
    {
        var camera = Camera.main;
        var builders = new AbstractDrawableBuilder[] { Host.Level.TerrainBuilder, Host.Level.ObstacleBuilder, Host.Level.JumperBuilder, Host.Level.KillerBuilder };
        var builder = builders.FirstOrDefault(b => b.gameObject.activeSelf);
        if (builder != null)
        {
            builder.OnPointerDown(Pointer(camera.WorldToScreenPoint(point)));
            return;
        }
        var element = ElementAt(point);
        if (element == null)
        {
            System.Console.WriteLine("(nothing at " + F(point) + ")");
            return;
        }
        element.OnPointerDown(Pointer(camera.WorldToScreenPoint(point)));
    }

    public static void Drag(Vector2 from, Vector2 to)
    {
        var element = ElementAt(from);
        if (element == null)
        {
            System.Console.WriteLine("(nothing at " + F(from) + ")");
            return;
        }
        var camera = Camera.main;
        Input.mousePosition = camera.WorldToScreenPoint(from);
        element.OnBeginDrag(Pointer(Input.mousePosition));
        Input.mousePosition = camera.WorldToScreenPoint(to);
        element.OnDrag(Pointer(Input.mousePosition));
        element.OnEndDrag(Pointer(Input.mousePosition));
    }

    /// <summary>The tappable element whose colliders cover the point, the nearest one first.</summary>
    private static InteractableLevelElement ElementAt(Vector2 point) =>
        Engine.FindAll<InteractableLevelElement>()
            .Where(e => e.gameObject.activeInHierarchy && Engine.Contains(e.gameObject, point))
            .OrderBy(e => Vector2.Distance(e.transform.position, point))
            .FirstOrDefault();
}
