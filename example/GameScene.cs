// The game's two scenes as their scene files would build them: the preloader (build index 0) and the
// game (build index 1), with the level, the views, the themes and the avatar skins. Art is blank.
using System.Collections.Generic;
using System.Linq;
using com.lorsaro.theme;
using Ferr;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static class GameScene
{
    public const int THEME_COUNT = 3;
    public const int SKIN_COUNT = 18;

    public static void BuildPreloader()
    {
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
        var loadingView = BuildLoadingView();
        Set(Add<Preloader>("Preloader"), "LoadingView", loadingView);
        State = () => "state scene=preloader";
    }

    public static void Build()
    {
        var camera = Add<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        var skins = BuildSkins();
        var themes = Enumerable.Range(1, THEME_COUNT).Select(BuildTheme).ToList();
        var level = BuildLevel(camera, skins);

        var canvas = Make("Canvas").transform;
        var hud = BuildHud(canvas, level);
        var pause = Add<PauseView>("PauseView", canvas);
        var pausePanel = Make("PausePanel", pause.transform);
        pausePanel.SetActive(false);
        Set(pause, "PausePanel", pausePanel);
        Button("pause", canvas, pause.HandlePauseClicked);
        Button("resume", pausePanel.transform, pause.HandleCloseClicked);

        var tutorial = Add<TutorialView>("TutorialView", canvas);
        Set(tutorial, "Level1", Make("Tutorial1", tutorial.transform));
        Set(tutorial, "Level2", Make("Tutorial2", tutorial.transform));

        var inBetween = Add<InBetweenLevelsView>("InBetweenLevelsView", canvas);
        var blackPanel = Make("BlackPanel", inBetween.transform).AddComponent<CanvasGroup>();
        blackPanel.alpha = 0;
        Set(inBetween, "BlackPanel", blackPanel);

        var market = BuildMarket(canvas);
        Button("market", hud.transform, () => market.gameObject.SetActive(true));
        Set(hud, "ThemesAndSkins", Buttons["market"]);
        var marketButton = Buttons["market"].gameObject.AddComponent<RectTransform>();
        marketButton.sizeDelta = new Vector2(150, 150);

        var cheat = BuildCheatView(canvas);
        var loadingView = BuildLoadingView();
        var adManager = Add<AdManager>("AdManager");

        var runner = Add<UnityRunner>("UnityRunner");
        Set(runner, "Level", level);
        Set(runner, "CheatView", cheat);
        Set(runner, "MarketView", market);
        Set(runner, "LoadingView", loadingView);
        Set(runner, "HUDView", hud);
        Set(runner, "InBetweenLevelsView", inBetween);
        Set(runner, "TutorialView", tutorial);
        Set(runner, "VisualThemes", themes);
        Set(runner, "AdManager", adManager);

        State = () =>
        {
            var storage = new UnityStorage();
            var avatar = Get<Avatar>(level, "Avatar");
            var config = Get<LevelConfig>(level, "_levelConfig");
            var hook = Get<Hook>(level, "_connectedHook");
            var full = Get<Image>(hud, "FullProgress");
            return "state scene=game step=" + storage.CurrentLevelStep
                + " level=" + (config == null ? "-" : config.Id.ToString())
                + " avatar=" + F(avatar.transform.position) + " velocity=" + F(avatar.Body.velocity)
                + " sprite=" + avatar.GetComponentInChildren<SpriteRenderer>().sprite?.name
                + " hook=" + (hook == null ? "-" : hook.Id.ToString())
                + " hud=" + Get<TextMeshProUGUI>(hud, "CurrentLevel").text + "/" + Get<TextMeshProUGUI>(hud, "NextLevel").text
                + " fill=" + F(full.fillAmount)
                + " theme=" + storage.SelectedTheme + " skin=" + storage.SelectedSkin
                + " paused=" + (!Physics2D.autoSimulation ? "yes" : "no")
                + " market=" + (market.gameObject.activeSelf ? "open" : "closed")
                + " loading=" + (loadingView.gameObject.activeSelf ? "shown" : "closed")
                + " camera=" + F(camera.transform.position.x) + " size=" + F(camera.orthographicSize);
        };
    }

    /// <summary>The level with its avatar, prefabs, builders, terrain generator, finish and dancers.</summary>
    public static Level BuildLevel(Camera camera, AvatarSkins skins)
    {
        var level = Add<Level>("Level");
        Host.Level = level;
        var root = level.transform;

        var avatarGo = Make("Avatar", root);
        var body = avatarGo.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        avatarGo.AddComponent<CircleCollider2D>().radius = 0.3f;
        var avatar = avatarGo.AddComponent<Avatar>();
        var avatarSprite = Add<SpriteRenderer>("Sprite", avatarGo.transform);
        var avatarRenderer = avatarGo.AddComponent<ZENTETRAStickmanAvatarRenderer>();
        Set(avatarRenderer, "Body", body);
        Set(avatarRenderer, "SpriteRenderer", avatarSprite);
        Set(avatarRenderer, "Skins", skins);
        avatar.Body = body;
        avatar.AvatarRenderer = avatarRenderer;

        var finishLine = Make("FinishLine", root);
        var finishCollider = finishLine.AddComponent<BoxCollider2D>();
        finishCollider.isTrigger = true;
        finishCollider.size = new Vector2(0.5f, 60f);
        var finish = finishLine.AddComponent<FinishLine>();
        var dancers = new List<AvatarDanceRenderer>();
        var platforms = new List<SpriteRenderer>();
        for (var i = 0; i < 2; i++)
        {
            var platform = Add<SpriteRenderer>("DancerPlatform" + i, finishLine.transform);
            platform.transform.localPosition = new Vector3(4 + 3 * i, -3, 0);
            platforms.Add(platform);
            var dancer = Add<AvatarDanceRenderer>("Dancer" + i, platform.transform);
            dancer.transform.localPosition = new Vector3(0, 0.8f, 0);
            Set(dancer, "SpriteRenderer", Add<SpriteRenderer>("Sprite", dancer.transform));
            Set(dancer, "AvatarSkins", skins);
            dancers.Add(dancer);
        }

        var outOfGame = Make("OutOfGame", root, 0, -9);
        var outCollider = outOfGame.AddComponent<BoxCollider2D>();
        outCollider.isTrigger = true;
        outCollider.size = new Vector2(100000, 2);

        var backgroundContainer = Make("BackgroundContainer", root);
        var background = Add<SpriteRenderer>("Background", backgroundContainer.transform);
        background.drawMode = SpriteDrawMode.Tiled;

        var hooks = Make("Hooks", root).transform;
        var terrains = Make("Terrain", root).transform;
        var ferrTerrains = Make("Ferr2DTerrains", root).transform;

        var generator = Add<TerrainGenerator>("TerrainGenerator", root);
        Set(generator, "TerrainPrefab", TerrainPrefab());

        Set(level, "Camera", camera);
        Set(level, "Avatar", avatar);
        Set(level, "HooksContainer", hooks);
        Set(level, "TerrainContainer", terrains);
        Set(level, "HookPrefab", HookPrefab());
        Set(level, "TerrainBlockPrefab", ElementPrefab<TerrainElement>(false));
        Set(level, "Terrain", Add<DrawableElementContainer>("TerrainBlocks", root));
        Set(level, "FinishLine", finish);
        Set(level, "RopeRenderer", Add<RopeRenderer>("RopeRenderer", root));
        Set(level, "OutOfGame", outOfGame.AddComponent<OutOfGame>());
        Set(level, "Background", background);
        Set(level, "Ferr2DTerrainContainer", ferrTerrains);
        Set(level, "AvatarRenderers", new List<AvatarRenderer> { avatarRenderer });
        level.Dancers = dancers;
        level.DancerPlatforms = platforms;
        level.TerrainGenerator = generator;
        level.TerrainBuilder = Builder<TerrainBuilder, TerrainElement>(level, camera, terrains, false);
        level.ObstacleBuilder = Builder<ObstacleBuilder, ObstacleElement>(level, camera, terrains, false);
        level.JumperBuilder = Builder<JumperBuilder, JumperElement>(level, camera, terrains, false);
        level.KillerBuilder = Builder<KillerBuilder, KillerElement>(level, camera, terrains, true);
        return level;
    }

    private static T Builder<T, TElement>(Level level, Camera camera, Transform parent, bool isTrigger)
        where T : AbstractDrawableBuilder where TElement : DrawableElement
    {
        var builder = Add<T>(typeof(T).Name, level.transform);
        builder.MainCamera = camera;
        builder.Level = level;
        var node = Add<SpriteRenderer>("DrawableNode").gameObject;
        node.GetComponent<SpriteRenderer>().sprite = Blank("node", 0.2f, 0.2f);
        Engine.MakePrefab(node);
        builder.DrawableNodePrefab = node;
        builder.DrawableElementPrefab = ElementPrefab<TElement>(isTrigger);
        builder.TargetParent = parent;
        return builder;
    }

    /// <summary>A block 100 percent long: 5.638 units, as the level files measure lengths.</summary>
    private static GameObject ElementPrefab<T>(bool isTrigger) where T : DrawableElement
    {
        var go = Make(typeof(T).Name);
        go.AddComponent<SpriteRenderer>().size = new Vector2(5.638f, 0.5f);
        var collider = go.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(5.638f, 0.5f);
        collider.offset = new Vector2(2.819f, 0);
        collider.isTrigger = isTrigger;
        go.AddComponent<T>();
        Engine.MakePrefab(go);
        return go;
    }

    private static GameObject HookPrefab()
    {
        var go = Make("Hook");
        go.AddComponent<SpriteRenderer>().size = new Vector2(0.5f, 0.5f);
        var joint = go.AddComponent<SpringJoint2D>();
        joint.enabled = false;
        var collider = go.AddComponent<CircleCollider2D>();
        collider.radius = 0.25f;
        collider.enabled = false;
        collider.isTrigger = true;
        var hook = go.AddComponent<Hook>();
        var glow = Add<SpriteRenderer>("Glow", go.transform);
        glow.enabled = false;
        Set(hook, "Joint", joint);
        Set(hook, "Collider", collider);
        Set(hook, "Glow", glow);
        Engine.MakePrefab(go);
        return go;
    }

    private static GameObject TerrainPrefab()
    {
        var go = Make("Ferr2DTerrain");
        var terrain = go.AddComponent<Ferr2DT_PathTerrain>();
        terrain.PathData = new Ferr2DT_Path(new Vector2(0, -50), new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, -50));
        terrain.TerrainMaterial = new Ferr2DT_TerrainMaterial { edgeMaterial = new Material(), fillMaterial = new Material() };
        Set(go.AddComponent<Ferr2DTerrainWrapper>(), "PathTerrain", terrain);
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>The 18 skins, registered as a Unity build holds them in Resources.</summary>
    public static AvatarSkins BuildSkins()
    {
        for (var i = 1; i <= SKIN_COUNT; i++)
        {
            var skin = ScriptableObject.CreateInstance<AvatarAnimationData>();
            List<Sprite> Frames(string name) => Enumerable.Range(0, 4).Select(f => Blank("avatar" + i + "-" + name + f)).ToList();
            skin.Roll = Frames("roll");
            skin.Air = Frames("air");
            skin.RollToAir = Frames("roll-to-air");
            skin.AirToRoll = Frames("air-to-roll");
            skin.Hang0ToAir = Frames("hang0-to-air");
            skin.Hang0ToRoll = Frames("hang0-to-roll");
            skin.Hang1ToAir = Frames("hang1-to-air");
            skin.Hang1ToRoll = Frames("hang1-to-roll");
            skin.Hang0Sprite = Blank("avatar" + i + "-hang0");
            skin.Hang1Sprite = Blank("avatar" + i + "-hang1");
            skin.Offset = new Vector3(0, 0.3f, 0);
            skin.Dance0 = Frames("dance0");
            skin.Dance1 = Frames("dance1");
            skin.Dance2 = Frames("dance2");
            Resources.Register("AvatarSkins/Avatar" + i, skin);
        }
        return Add<AvatarSkins>("Avatars");
    }

    public static VisualThemeData BuildTheme(int index)
    {
        var name = "theme" + index;
        var theme = ScriptableObject.CreateInstance<VisualThemeData>();
        theme.name = name;
        theme.Hooks = ScriptableObject.CreateInstance<HookData>();
        theme.Hooks.Ready = Blank(name + "-hook-ready", 0.5f, 0.5f);
        theme.Hooks.Active = Blank(name + "-hook-active", 0.5f, 0.5f);
        theme.Hooks.InActive = Blank(name + "-hook-inactive", 0.5f, 0.5f);
        theme.LevelBlocks = ScriptableObject.CreateInstance<LevelBlocksData>();
        theme.LevelBlocks.Ground = Blank(name + "-ground");
        theme.LevelBlocks.Terrain = Blank(name + "-terrain");
        theme.LevelBlocks.Obstacle = Blank(name + "-obstacle");
        theme.LevelBlocks.Jumper = Blank(name + "-jumper");
        theme.LevelBlocks.Killer = Blank(name + "-killer");
        theme.Background = ScriptableObject.CreateInstance<BackgroundData>();
        theme.Background.CameraColor = new Color(0.1f * index, 0.5f, 0.8f);
        theme.Background.StaticBackground = Blank(name + "-background", 30, 20);
        theme.Background.StaticBackgroundHeight = 20;
        theme.Background.ParallaxElements = Enumerable.Range(0, 2).Select(i =>
        {
            var layer = ScriptableObject.CreateInstance<ParallaxElements>();
            layer.Sprite = Blank(name + "-parallax" + i, 20, 5);
            layer.PositionX = 0;
            layer.PositionY = -3 + i;
            layer.Speed = 0.25f * (i + 1);
            return layer;
        }).ToList();
        theme.ProgressBar = ScriptableObject.CreateInstance<ProgressBarData>();
        theme.ProgressBar.TextColor = new Color(1, 1, 0.2f * index);
        theme.ProgressBar.Empty = Blank(name + "-progress-empty");
        theme.ProgressBar.Full = Blank(name + "-progress-full");
        theme.PauseData = ScriptableObject.CreateInstance<PauseData>();
        theme.PauseData.PauseColor = new Color(0.2f * index, 0, 0);
        return theme;
    }

    private static LoadingView BuildLoadingView()
    {
        var view = Add<LoadingView>("LoadingView");
        view.gameObject.AddComponent<CanvasGroup>();
        Set(view, "CanvasGroup", view.GetComponent<CanvasGroup>());
        Set(view, "LoadingLabel", Label("LoadingLabel", view.transform));
        Set(view, "DevelopmentLabel", Label("DevelopmentLabel", view.transform, "DEVELOPMENT"));
        return view;
    }

    private static HUDView BuildHud(Transform canvas, Level level)
    {
        var hud = Add<HUDView>("HUDView", canvas);
        Set(hud, "CurrentLevel", Label("CurrentLevel", hud.transform));
        Set(hud, "NextLevel", Label("NextLevel", hud.transform));
        Set(hud, "EmptyProgress", Add<Image>("EmptyProgress", hud.transform));
        Set(hud, "FullProgress", Add<Image>("FullProgress", hud.transform));
        Set(hud, "Pause", Add<Image>("PauseIcon", hud.transform));
        Set(hud, "Restart", Add<Image>("RestartIcon", hud.transform));
        Button("restart", hud.transform, () => level.RestartLevel(true));
        return hud;
    }

    private static MarketView BuildMarket(Transform canvas)
    {
        var go = Make("MarketView", canvas);
        go.SetActive(false);
        go.AddComponent<CanvasGroup>();
        var market = go.AddComponent<MarketView>();
        for (var i = 0; i < SKIN_COUNT; i++)
        {
            var slot = Add<MarketElementView>("Slot" + i, go.transform);
            Set(slot, "Content", Add<Image>("Content", slot.transform));
            var selected = Add<Image>("Selected", slot.transform);
            selected.gameObject.SetActive(false);
            Set(slot, "Selected", selected);
            MarketSlots.Add(slot);
        }
        Set(market, "MarketElements", MarketSlots.ToList());
        Set(market, "Themes", Enumerable.Range(1, THEME_COUNT).Select(i => Blank("theme" + i + "-icon")).ToList());
        Set(market, "Skins", Enumerable.Range(1, SKIN_COUNT).Select(i => Blank("skin" + i + "-icon")).ToList());
        Set(market, "ThemesSelectedTab", Add<Image>("ThemesSelectedTab", go.transform));
        Set(market, "SkinsSelectedTab", Add<Image>("SkinsSelectedTab", go.transform));
        Button("themes", go.transform, market.HandleThemeCategoryClicked);
        Button("skins", go.transform, market.HandleSkinCategoryClicked);
        Button("market-close", go.transform, market.HandleCloseClicked);
        return market;
    }

    private static CheatView BuildCheatView(Transform canvas)
    {
        var cheat = Add<CheatView>("CheatView", canvas);
        Set(cheat, "Reload", Button("reload", cheat.transform, cheat.HandleReloadTapped));
        var dropdown = Add<LevelSelectDropdown>("LevelsDropdown", cheat.transform);
        Add<Scrollbar>("Scrollbar", dropdown.transform);
        Set(cheat, "LevelsDropdown", dropdown);
        LevelDropdown = dropdown;
        Button("levels", cheat.transform, () => dropdown.OnPointerClick(Pointer(Vector2.zero)));
        PlayNextToggle = Add<Toggle>("PlayNextLevel", cheat.transform);
        Set(cheat, "PlayNextLevelWhenLevelFinishes", PlayNextToggle);
        return cheat;
    }
}
