/*
 * Runs one playable level. It builds hooks, terrain, obstacles, jumpers and killers from a
 * LevelConfig. Each frame it turns held input into grabbing the next visible hook and letting go,
 * and switches world gravity between hooked and flying values. Collision events from FinishLine,
 * OutOfGame and Avatar lead to a game over, a restart or the finish sequence. LevelCameraman is
 * created in Start and shares the parallax list that ApplyTheme fills; it moves and zooms the
 * camera and scrolls the background every frame. Start must run before ApplyTheme, StartLevel or
 * CreateHook, because it creates the lists and the cameraman those methods use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.lorsaro.theme;
using UnityEngine;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;
using Input = UnityEngine.Input;
using MiratraUtils;

public class Level : MonoBehaviour, IStatReporter
{
    /// <summary>
    /// StartLevel starts a random dance on each of these before loading the level.
    /// </summary>
    public List<AvatarDanceRenderer> Dancers;
    public List<SpriteRenderer> DancerPlatforms;

    [SerializeField] private Camera Camera;
    [SerializeField] private Avatar Avatar;
    [SerializeField] private Transform HooksContainer;
    [SerializeField] private Transform TerrainContainer;
    [SerializeField] private GameObject HookPrefab;
    [SerializeField] private GameObject TerrainBlockPrefab;
    [SerializeField] private DrawableElementContainer Terrain;
    [SerializeField] private FinishLine FinishLine;
    [SerializeField] private RopeRenderer RopeRenderer;
    [SerializeField] private OutOfGame OutOfGame;
    [SerializeField] private SpriteRenderer Background;
    [SerializeField] private Transform Ferr2DTerrainContainer;
    [SerializeField] private List<AvatarRenderer> AvatarRenderers;

    /// <summary>
    /// LevelCameraman holds this same list by reference and repositions its views every frame.
    /// ApplyTheme therefore clears and refills it rather than assigning a new list.
    /// </summary>
    private List<ParallaxView> _parallaxViews = new List<ParallaxView>();

    public TerrainGenerator TerrainGenerator;
    public TerrainBuilder TerrainBuilder;
    public ObstacleBuilder ObstacleBuilder;
    public KillerBuilder KillerBuilder;
    public JumperBuilder JumperBuilder;

    private bool _isGameOver;
    private Coroutine _delayedRestart;

    private Hook _connectedHook;
    private Vector3 _initialCameraPosition;
    private Vector3 _initialAvatarPosition;
    private LevelCameraman _levelCameraman;
    private LevelConfig _levelConfig;
    private List<Ferr2DTerrainWrapper> _generatedTerrains = new List<Ferr2DTerrainWrapper>();

    /// <summary>
    /// Kept parallel to Hooks. CreateHook appends to both, and SortHooksOnPositionX orders both by
    /// the same x key, so index i names the same hook in each list.
    /// </summary>
    public List<Transform> HookTransforms;

    public List<Hook> Hooks { get; private set; }
    public List<DrawableElementContainer> AllDrawables { get; private set; }
    public List<DrawableElementContainer> Terrains { get; private set; }
    public List<DrawableElementContainer> Obstacles { get; private set; }
    public List<DrawableElementContainer> Killers { get; private set; }
    public List<DrawableElementContainer> Jumpers { get; private set; }
    private PhysicsConfig _physicsConfig;

    private float _connectAngle = -1.0f;
    private Transform _avatarTransform;

    /// <summary>
    /// Set after a restart or an obstacle hit, so a touch still held from before cannot grab a
    /// hook. Update clears it only on a frame when no key is held.
    /// </summary>
    private bool _untapRequired;
    private AngleCalculator _angleCalculator;
    private List<Hook> _visibleHooks;
    private bool _isFinishLinePassed;
    /// <summary>
    /// While false, Update still moves the camera but ignores input and skips the progress update.
    /// </summary>
    public bool IsGameActive { private get; set; }

    public void ApplySkin(int skinIndex)
    {
        Avatar.AvatarRenderer.SetSkin(skinIndex);
    }

    private VisualThemeData _theme;

    /// <summary>
    /// Requires Start to have run, since it walks AllDrawables. It must also run before any
    /// CreateHook call, which reads _theme.Hooks. It can be called again at any time: existing
    /// elements, platforms and generated terrain are re-skinned in place, and the parallax layers
    /// are rebuilt.
    /// </summary>
    public void ApplyTheme(VisualThemeData theme)
    {
        _theme = theme;

        TerrainGenerator.Edge = theme.LevelBlocks.Terrain;
        TerrainGenerator.Fill = theme.LevelBlocks.Ground;

        TerrainBuilder.Sprite = theme.LevelBlocks.Terrain;
        ObstacleBuilder.Sprite = theme.LevelBlocks.Obstacle;
        KillerBuilder.Sprite = theme.LevelBlocks.Killer;
        JumperBuilder.Sprite = theme.LevelBlocks.Jumper;

        Background.sprite = theme.Background.StaticBackground;

        foreach (var drawable in AllDrawables)
        {
            foreach (var element in drawable.Elements)
            {
                var renderer = element.GetComponent<SpriteRenderer>();
                // Checks run in this order and the first match wins. Elements of any other kind
                // keep their current sprite.
                if (element is JumperElement)
                {
                    renderer.sprite = theme.LevelBlocks.Jumper;
                }
                else if (element is KillerElement)
                {
                    renderer.sprite = theme.LevelBlocks.Killer;
                }
                else if (element is ObstacleElement)
                {
                    renderer.sprite = theme.LevelBlocks.Obstacle;
                }
            }
        }

        foreach (var platform in DancerPlatforms)
        {
            platform.sprite = theme.LevelBlocks.Terrain;
        }

        foreach (var terrain in _generatedTerrains)
        {
            terrain.ApplyTheme(theme.LevelBlocks.Terrain, theme.LevelBlocks.Ground);
        }

        Background.size =
            new Vector2(30, theme.Background.StaticBackgroundHeight);

        // Removes the previous theme's layers so that reapplying a theme does not stack
        // duplicates.
        foreach (var pv in _parallaxViews)
        {
            Destroy(pv.SpriteRenderer.gameObject);
        }

        _parallaxViews.Clear();

        // Later parallax elements get higher sorting orders (10, 11, 12…), so each one draws above
        // the ones listed before it.
        int sortingOrder = 10;
        foreach (var parallax in theme.Background.ParallaxElements)
        {
            var go = new GameObject("Parallax");
            var spriterenderer = go.AddComponent<SpriteRenderer>();
            spriterenderer.sprite = parallax.Sprite;
            spriterenderer.drawMode = SpriteDrawMode.Tiled;
            spriterenderer.sortingLayerName = "Level00";
            spriterenderer.sortingOrder = sortingOrder++;
            // Doubles the tiled width so the layer still covers the view as it shifts sideways.
            spriterenderer.size *= new Vector2(2, 1);
            go.transform.SetParent(Background.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector2(parallax.PositionX, parallax.PositionY);
            var parallaxView = new ParallaxView
            {
                SpriteRenderer = spriterenderer,
                Speed = parallax.Speed,
                initialPosX = parallax.PositionX,
                initialPosY = parallax.PositionY,
            };
            _parallaxViews.Add(parallaxView);
        }

        Camera.backgroundColor = theme.Background.CameraColor;
    }

    /// <summary>
    /// Every event starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action OnLevelFinished = () => { };
    public event Action OnLevelFinisheLinePassed = () => { };
    public event Action OnGameOver = () => { };
    public event Action<LevelConfig> OnLevelStarted = a => { };
    public event Action<LevelConfig> OnLevelRestarted = a => { };

    /// <summary>
    /// Reports the avatar body's current position, not the spawn values from the config.
    /// </summary>
    public void GetSpawnPosition(out float x, out float y)
    {
        var position = Avatar.Body.position;
        x = position.x;
        y = position.y;
    }

    public void GetFinishLinePosition(out float x, out float y)
    {
        x = FinishLine.transform.position.x;
        y = FinishLine.transform.position.y;
    }

    private void OnValidate()
    {
    }

    /// <summary>
    /// Creates every list and helper the rest of the class relies on. The cameraman captures the
    /// camera's current position here as the position it returns to on reset.
    /// </summary>
    private void Start()
    {
        _visibleHooks = new List<Hook>();
        Hooks = new List<Hook>();
        AllDrawables = new List<DrawableElementContainer>();
        Terrains = new List<DrawableElementContainer>();
        Obstacles = new List<DrawableElementContainer>();
        Jumpers = new List<DrawableElementContainer>();
        Killers = new List<DrawableElementContainer>();
        _angleCalculator = new AngleCalculator();
        RopeRenderer.MathHelper = _angleCalculator;
        HookTransforms = new List<Transform>();
        _avatarTransform = Avatar.transform;
        _levelCameraman = new LevelCameraman(Camera, Avatar, Background, _parallaxViews);
        // Removing each handler before adding it keeps at most one subscription per handler.
        FinishLine.OnFinishLinePassed -= HandleFinishLinePassed;
        FinishLine.OnFinishLinePassed += HandleFinishLinePassed;
        OutOfGame.OnOutOfGame -= HandleOutOfGame;
        OutOfGame.OnOutOfGame += HandleOutOfGame;
        Avatar.OnAvatarHitObstacle -= HandleAvatarHitObstacle;
        Avatar.OnAvatarHitObstacle += HandleAvatarHitObstacle;
        Avatar.OnAvatarHitKiller -= HandleAvatarHitKiller;
        Avatar.OnAvatarHitKiller += HandleAvatarHitKiller;
    }

    public bool ShouldNotUpdate { get; set; }

    private void Update()
    {
        if (ShouldNotUpdate)
        {
            return;
        }

        // The camera keeps following, zooming and scrolling even after game over or while
        // inactive, so the finish and death sequences stay framed.
        if (_levelCameraman != null)
        {
            _levelCameraman.FollowAvatarPositionForRegularGameplay();
            _levelCameraman.UpdateZoomForRegularGameplay();
            _levelCameraman.UpdateBackground();
        }

        if (_isGameOver)
        {
            return;
        }

        if (!IsGameActive)
        {
            return;
        }

        UpdateAvatarVisual();
        UpdateHookVisuals();

        // Holding any key, mouse button or touch grabs a hook, and letting go releases it. A grab
        // happens only when nothing is held, no untap is pending and the pointer is not over UI.
        if (Input.anyKey)
        {
            if (!IsPointerOverUIObject() && _connectedHook == null && !_untapRequired)
            {
                ConnectToClosest();
                HudUpdater.SetThemesAndSkinsVisibility(false);
            }
        }
        else
        {
            if (_connectedHook != null)
            {
                ReleaseHook();
            }

            if (_untapRequired)
            {
                _untapRequired = false;
            }
        }

        UpdateLevelProgress();
    }

    /// <summary>
    /// Returns true when an EventSystem raycast at the pointer hits anything. Outside the editor it
    /// uses the first touch; with no touches it returns false at once.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        if (!Application.isEditor && Input.touches.Length == 0)
        {
            return false;
        }

        var eventDataCurrentPosition
            = new PointerEventData(EventSystem.current)
            {
                position = Application.isEditor
                    ? new Vector2(Input.mousePosition.x, Input.mousePosition.y)
                    : Input.touches[0].position
            };
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public HUDUpdater HudUpdater { private get; set; }

    private void UpdateLevelProgress()
    {
        if (HudUpdater == null)
        {
            return;
        }

        // Progress is the fraction of the spawn-to-finish distance covered. For example, with
        // spawn 0 and finish 100, an avatar at x 50 gives 0.5, and any x left of spawn gives 0.
        var progress = Mathf.Max(0, _avatarTransform.position.x - _levelConfig.SpawnX) /
                       (FinishLine.transform.position.x - _levelConfig.SpawnX);
        // PingPong folds the value into the 0 to 1 range before it goes to the HUD.
        progress = Mathf.PingPong(progress, 1f);
        HudUpdater.SetLevelCompletion(progress);
    }

    private void UpdateAvatarVisual()
    {
        if (_connectedHook != null)
        {
            Avatar.SetRopeAngle(Angle);
        }
        else
        {
            Avatar.SetFree();
        }
    }

    /// <summary>
    /// The connected hook shows as active, the hook a grab would pick now shows as ready, and every
    /// other hook shows as inactive.
    /// </summary>
    private void UpdateHookVisuals()
    {
        var ready = FindNextHook();
        for (var i = 0; i < Hooks.Count; i++)
        {
            var hook = Hooks[i];
            if (hook == _connectedHook)
            {
                hook.SetActive();
            }
            else if (hook == ready)
            {
                hook.SetReady();
            }
            else
            {
                hook.SetInactive();
            }
        }
    }

    private void SortHooksOnPositionX()
    {
        HookTransforms = HookTransforms.OrderBy(x => x.localPosition.x).ToList();
        Hooks = Hooks.OrderBy(x => x.transform.localPosition.x).ToList();
    }

    /// <summary>
    /// Order matters: LoadLevel builds the world and sets the initial positions that RestartLevel
    /// then resets the avatar and camera to. Passing false means OnLevelRestarted does not fire for
    /// the first start.
    /// </summary>
    public void StartLevel(LevelConfig levelConfig, PhysicsConfig physicsConfig)
    {
        StartDancers();
        LoadLevel(levelConfig, physicsConfig);
        RestartLevel(false);
        OnLevelStarted(levelConfig);
    }

    private void StartDancers()
    {
        foreach (var dancer in Dancers)
        {
            dancer.PlayRandomDanceAnimation();
        }
    }

    /// <summary>
    /// Needs Start to have run, because ClearLevel walks Hooks and SetupAvatarAndCamera uses the
    /// cameraman. The old level is cleared before anything new is added.
    /// </summary>
    public void LoadLevel(LevelConfig levelConfig, PhysicsConfig physicsConfig)
    {
        _levelConfig = levelConfig;
        _physicsConfig = physicsConfig;

        ClearLevel();
        SetupAvatarAndCamera();
        AddHooks();
        // Sorting right after AddHooks keeps Hooks and HookTransforms in matching order.
        SortHooksOnPositionX();
        AddTerrains();
        GenerateTerrains();
        AddObstacles();
        AddJumpers();
        AddKillers();
        UpdateFinishLinePosition();
    }

    private void GenerateTerrains()
    {
        // Unity's object truth test: this is false when no generator is assigned or when it has
        // been destroyed.
        if (TerrainGenerator)
        {
            var generatedTerrains = TerrainGenerator.GenerateTerrain(_levelConfig.Terrain, Ferr2DTerrainContainer);
            _generatedTerrains.AddRange(generatedTerrains);
        }
    }

    /// <summary>
    /// Uses HudUpdater without a null check, so HudUpdater must be assigned before any start or
    /// restart.
    /// </summary>
    public void RestartLevel(bool shouldDispatch)
    {
        HudUpdater.SetThemesAndSkinsVisibility(true);
        // A restart ends a killer's pending restart, which would otherwise restart the level again.
        if (_delayedRestart != null)
        {
            StopCoroutine(_delayedRestart);
        }
        _isGameOver = false;
        _isFinishLinePassed = false;
        ResetWorldPhysics();
        ResetAvatarPositionAndRotation();
        ResetAvatarRenderer();
        ResetHooks();
        // Clears any rope and hook connection and sets gravity back to its flying value.
        ReleaseHook();
        Avatar.StartPhysics();
        // ResetCamera also moves the avatar transform back to the initial position recorded by
        // LoadLevel.
        _levelCameraman.ResetCamera();
        if (shouldDispatch)
        {
            OnLevelRestarted.Invoke(_levelConfig);
        }

        // A finger still down from the previous attempt must be lifted before the next grab.
        _untapRequired = true;
    }


    /// <summary>
    /// Reads _theme.Hooks, so ApplyTheme must have been called first. The hook is added to Hooks
    /// and HookTransforms together to keep the two lists parallel; this method does not re-sort
    /// them.
    /// </summary>
    public Hook CreateHook(HookConfig config)
    {
        var hookGo = Instantiate(HookPrefab);
        var hook = hookGo.GetComponent<Hook>();
        hook.Apply(_theme.Hooks);
        hook.Id = config.Id;
        hook.transform.SetParent(HooksContainer);
        hook.transform.SetPositionAndRotation(new Vector3(config.X, config.Y), Quaternion.identity);
        Hooks.Add(hook);
        HookTransforms.Add(hookGo.transform);
        return hook;
    }

    private void ResetAvatarRenderer()
    {
        Avatar.AvatarRenderer.SetLevelStarted();
    }

    private void SetupAvatarAndCamera()
    {
        // The same spawn point seeds both the avatar and the camera's reset position.
        var initialPosition = new Vector3(_levelConfig.SpawnX, _levelConfig.SpawnY);
        Avatar.SetInitialPosition(initialPosition);
        _levelCameraman.SetInitialPosition(initialPosition);
    }

    private void AddTerrains()
    {
        if (_levelConfig.Terrain == null)
        {
            return;
        }

        foreach (var config in _levelConfig.Terrain)
        {
            var drawable = TerrainBuilder.CreateFromConfig(config);
            Terrains.Add(drawable);
            AllDrawables.Add(drawable);
        }
    }

    private void AddObstacles()
    {
        if (_levelConfig.Obstacle == null)
        {
            return;
        }

        foreach (var config in _levelConfig.Obstacle)
        {
            var drawable = ObstacleBuilder.CreateFromConfig(config);
            Obstacles.Add(drawable);
            AllDrawables.Add(drawable);
        }
    }

    private void AddJumpers()
    {
        if (_levelConfig.Jumper == null)
        {
            return;
        }

        foreach (var config in _levelConfig.Jumper)
        {
            var drawable = JumperBuilder.CreateFromConfig(config);
            Jumpers.Add(drawable);
            AllDrawables.Add(drawable);
        }
    }

    private void AddKillers()
    {
        if (_levelConfig.Killer == null)
        {
            return;
        }

        foreach (var config in _levelConfig.Killer)
        {
            var killer = KillerBuilder.CreateFromConfig(config);
            Killers.Add(killer);
            AllDrawables.Add(killer);
        }
    }

    private void UpdateFinishLinePosition()
    {
        // Only x comes from the config; the finish line keeps its current y, and z is set to 0.
        FinishLine.transform.SetPositionAndRotation(
            new Vector3(_levelConfig.FinishLineX, FinishLine.transform.position.y, 0),
            Quaternion.identity
        );
    }

    private void AddHooks()
    {
        foreach (var config in _levelConfig.Hooks)
        {
            CreateHook(config);
        }
    }

    private void ClearLevel()
    {
        // Drops the connection before the hooks are destroyed, so _connectedHook never refers to a
        // destroyed hook.
        ReleaseHook();

        foreach (var hook in Hooks)
        {
            Destroy(hook.gameObject);
        }

        ClearAllDrawables();
        ClearAllTerrain();
        Hooks.Clear();
        HookTransforms.Clear();
    }

    private void ClearAllTerrain()
    {
        if (Ferr2DTerrainContainer)
        {
            // Destroy is deferred to the end of the frame, so the children can be walked while
            // they are being removed.
            foreach (Transform ferr2DTerrain in Ferr2DTerrainContainer)
            {
                Destroy(ferr2DTerrain.gameObject);
            }
        }

        _generatedTerrains.Clear();
    }

    private void ClearAllDrawables()
    {
        foreach (var drawable in AllDrawables)
        {
            Destroy(drawable.gameObject);
        }
        foreach (var drawable in Terrains)
        {
            Destroy(drawable.gameObject);
        }
        foreach (var drawable in Obstacles)
        {
            Destroy(drawable.gameObject);
        }
        foreach (var drawable in Killers)
        {
            Destroy(drawable.gameObject);
        }
        foreach (var drawable in Jumpers)
        {
            Destroy(drawable.gameObject);
        }
        
        AllDrawables.Clear();
        Obstacles.Clear();
        Terrains.Clear();
        Jumpers.Clear();
        Killers.Clear();
    }

    private void HandleOutOfGame()
    {
        // Falling out after finishing is part of the finish sequence, and after a killer hit its
        // delayed restart is pending: neither must restart the level.
        if (_isFinishLinePassed || _isGameOver)
        {
            return;
        }

        OnGameOver.Invoke();
        Avatar.SetGameOver();
        RestartLevel(true);
    }

    /// <summary>
    /// Setting _isGameOver stops input in Update and makes HandleOutOfGame ignore a fall during the
    /// one-second wait before the restart.
    /// </summary>
    private void HandleAvatarHitKiller()
    {
        _isGameOver = true;
        _isFinishLinePassed = false;
        OnGameOver.Invoke();
        Avatar.SetGameOver();
        // RestartLevel stops this coroutine through its handle if a restart happens first.
        _delayedRestart = StartCoroutine(RestartDelayed(1.0f));
    }

    private IEnumerator RestartDelayed(float wait)
    {
        yield return new WaitForSeconds(wait);
        RestartLevel(true);
    }

    /// <summary>
    /// Drops the rope on contact and forces the player to lift their finger before grabbing again.
    /// </summary>
    private void HandleAvatarHitObstacle()
    {
        _untapRequired = true;
        ReleaseHook();
    }

    private void ResetHooks()
    {
        foreach (var hook in Hooks)
        {
            hook.Release();
        }
    }

    private void ResetAvatarPositionAndRotation()
    {
        Avatar.ResetToInitialPosition();
        Avatar.ResetToInitialRotation();
    }

    private void ConnectToClosest()
    {
        ReleaseHook();

        ConnectToBestHook();
        // Angle is -1 when no hook was found.
        Avatar.SetInitialAngle(Angle);
        // Gravity switches between hooked and flying strengths on every grab and release; without
        // a hook the avatar keeps flying.
        if (_connectedHook != null)
        {
            Physics2D.gravity = new Vector2(0, _physicsConfig.GravityHook);
        }
    }

    /// <summary>
    /// Resets gravity and removes the rope even when no hook is held, so callers can use it
    /// unconditionally.
    /// </summary>
    private void ReleaseHook()
    {
        Physics2D.gravity = new Vector2(0, _physicsConfig.GravityFly);

        RopeRenderer.DestroyRope();
        Avatar.ResetConnectionAngle();

        if (_connectedHook == null)
        {
            return;
        }

        _connectedHook.Release();
        _connectedHook = null;
    }

    private void ResetWorldPhysics()
    {
        Physics2D.gravity = new Vector2(0, _physicsConfig.GravityFly);
    }


    /// <summary>
    /// If the avatar is below the hook, the boost coefficient is greater than 0 and the hook pulls
    /// the avatar with the fixed HookPullLength and HookPullDuration. The coefficient only decides
    /// whether a pull happens, not its strength.
    /// </summary>
    private void ConnectToBestHook()
    {
        var closest = FindNextHook();
        if (closest == null)
        {
            return;
        }

        RopeRenderer.RenderRope(Avatar, closest);
        closest.Attach(Avatar.Body);
        var boost = CalculateBoostCoefficient(closest);
        // Only logged: the pull still happens.
        if (boost > 1)
        {
            Debug.LogError("Boost coefficient is larger than 1");
        }

        if (boost > 0)
        {
            closest.BoostAvatar(_physicsConfig.HookPullLength, _physicsConfig.HookPullDuration);
        }

        _connectedHook = closest;
    }

    /// <summary>
    /// Blends an angle score and a speed score using HookAngleVelocityRatio. For example, with
    /// ratio 0.5, a speed score of 0.4 and an angle score of 0.5 give 0.5 × 0.4 + 0.5 × 0.5 = 0.45.
    /// </summary>
    private float CalculateBoostCoefficient(Hook targetHook)
    {
        var direction = Avatar.Body.transform.position - targetHook.transform.position;
        // A positive y means the avatar is above the hook, and then there is no boost.
        if (direction.y > 0)
        {
            return 0;
        }

        var fromAngle = CalculateFromAngle(direction);
        // A zero angle score also zeroes the speed score, so the blend gives 0 and no pull
        // happens.
        var fromVelocity = fromAngle < 0.001f
            ? 0
            : CalculateFromVelocity();

        return fromVelocity * (1 - _physicsConfig.HookAngleVelocityRatio)
               + fromAngle * _physicsConfig.HookAngleVelocityRatio;
    }

    private float CalculateFromVelocity()
    {
        // Speeds above HookMaxVelocity score 0. Otherwise the score grows linearly, so 4 against a
        // maximum of 10 scores 0.4.
        var velocity = Math.Abs(Avatar.Body.velocity.magnitude);
        var maxVelocity = _physicsConfig.HookMaxVelocity;
        if (velocity > maxVelocity)
        {
            return 0;
        }
        else
        {
            return velocity / maxVelocity;
        }
    }

    private float CalculateFromAngle(Vector3 delta)
    {
        // The angle is measured from the horizontal and ignores sign. When delta.x is 0 the
        // tangent is infinite and atan gives 90 degrees.
        var tg = delta.y / delta.x;
        var degrees = Math.Abs(Math.Atan(tg) * 180 / Math.PI);
        if (degrees < _physicsConfig.HookMinAngle)
        {
            return 0;
        }
        else
        {
            // Rescales the range HookMinAngle–90 onto the range 0–1. For example, with a minimum
            // of 30, 60 degrees gives 1 − 30/60 = 0.5, and 90 degrees gives 1.
            return (float) (1d - (90d - degrees) / (90f - _physicsConfig.HookMinAngle));
        }
    }

    /// <summary>
    /// Visible hooks are collected into the reused _visibleHooks buffer. A hook to the right of the
    /// avatar is chosen over a later one only if it is closer in 2D distance.
    /// </summary>
    private Hook FindNextHook()
    {
        if (Hooks.Count == 0)
        {
            return null;
        }

        var avatarPosition = _avatarTransform.position;
        // Indexes Hooks with the count of HookTransforms, which relies on the two lists being the
        // same length.
        for (var i = 0; i < HookTransforms.Count; i++)
        {
            if (Hooks[i].IsVisible)
            {
                _visibleHooks.Add(Hooks[i]);
            }
        }

        if (_visibleHooks.Count == 0)
        {
            return null;
        }


        var minDistance = 999999f;
        Hook closestToChar = null;
        foreach (var hook in _visibleHooks)
        {
            Vector3 hookPosition = hook.transform.position;
            if (avatarPosition.x < hookPosition.x)
            {
                var distance = Vector2.Distance(hookPosition, avatarPosition);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestToChar = hook;
                }
            }
            else
            {
                closestToChar = hook;
            }
        }

        // Emptying the buffer here means the next call starts with no hooks carried over.
        _visibleHooks.Clear();
        return closestToChar;
    }

    /// <summary>
    /// _isGameOver stops input, and _isFinishLinePassed makes a later fall out of the world count
    /// as part of the finish rather than a death.
    /// </summary>
    private void HandleFinishLinePassed()
    {
        ReleaseHook();

        HudUpdater.SetLevelCompletion(1f);
        _isGameOver = true;
        _isFinishLinePassed = true;
        OnLevelFinisheLinePassed();
        StartCoroutine(ShowLevelFinishedAnimationFor());
    }

    /// <summary>
    /// Each frame multiplies horizontal speed by 0.93 and upward speed by 0.95, and leaves downward
    /// speed alone. Starting from an x speed of 10, it takes about 54 frames to fall to 0.2 or
    /// below; then a 2-second pause passes before OnLevelFinished.
    /// </summary>
    private IEnumerator ShowLevelFinishedAnimationFor()
    {
        while (Avatar.Body.velocity.x > 0.2f)
        {
            var velocity = Avatar.Body.velocity;

            var targetVelocityX = velocity.x * 0.93f;
            var targetVelocityY = velocity.y > 0
                ? 0.95f * velocity.y
                : velocity.y;
            Avatar.Body.velocity = new Vector2(targetVelocityX, targetVelocityY);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2);
        OnLevelFinished();
    }

    public float Speed => Avatar.Body.velocity.magnitude;

    /// <summary>
    /// Returns -1 when no hook is connected; otherwise it returns the angle from the hook to the
    /// avatar.
    /// </summary>
    public float Angle
    {
        get
        {
            if (_connectedHook == null)
            {
                return -1.0f;
            }

            return _angleCalculator.CalculateAngleBetween(_connectedHook.transform.position,
                _avatarTransform.position);
        }
    }
}

/// <summary>
/// Positions and zooms the level camera and scrolls the background and parallax layers relative to
/// it. Level calls its follow, zoom and background methods in that order every frame.
/// </summary>
public class LevelCameraman
{
    /// <summary>
    /// Both values are equal, so the avatar sits 30% of the view width from the left edge whichever
    /// way it moves.
    /// </summary>
    private const float FORWARD_PERCENT = 0.3f;
    private const float BACKWARD_PERCENT = 0.3f;

    private readonly Camera _camera;
    private readonly Avatar _avatar;
    private Vector3 _initialCameraPosition;
    private Vector3 _initialAvatarPosition;
    private SpriteRenderer _background;
    private readonly List<ParallaxView> _parallaxViews;
    /// <summary>
    /// These underscore-prefixed fields cache transforms that the properties below fetch on first
    /// use.
    /// </summary>
    private Transform __backgroundTransform;
    private Transform _backgroundTransform
    {
        get
        {
            if (__backgroundTransform == null)
            {
                __backgroundTransform = _background.transform;
            }

            return __backgroundTransform;
        }
    }
    private bool _hasNotch;
    private float _defaultCameraSize;
    private bool _isFinishLinePassedAnimationStarted;
    private bool _isFinishLinePassed;
    /// <summary>
    /// Every assignment also resets the finish-animation flag.
    /// </summary>
    public bool IsFinishLinePassed
    {
        private get => _isFinishLinePassed;
        set
        {
            _isFinishLinePassed = value;
            _isFinishLinePassedAnimationStarted = false;
        }
    }

    private float _previousAvatarPositionX;
    private Transform __avatarTransform;
    private Transform _avatarTransform
    {
        get
        {
            if (__avatarTransform == null)
            {
                __avatarTransform = _avatar.transform;
            }

            return __avatarTransform;
        }
    }
    private Transform __cameraTransform;
    private Transform _cameraTransform
    {
        get
        {
            if (__cameraTransform == null)
            {
                __cameraTransform = _camera.transform;
            }

            return __cameraTransform;
        }
    }

    public LevelCameraman(
        Camera camera,
        Avatar avatar,
        SpriteRenderer background,
        List<ParallaxView> parallaxViews
    )
    {
        // Screens narrower than 1:2 use a larger default size. For example, 1080×2340 is about
        // 0.46 and gets 6 instead of 5.
        _hasNotch = ((float) Screen.width / Screen.height) < 0.5f;
        _defaultCameraSize = _hasNotch ? 6f : 5f;
        _background = background;
        _parallaxViews = parallaxViews;
        _camera = camera;
        _avatar = avatar;
        _initialCameraPosition = _cameraTransform.position;
    }


    /// <summary>
    /// Also puts the avatar transform back at the initial position that SetInitialPosition
    /// recorded.
    /// </summary>
    public void ResetCamera()
    {
        _camera.orthographicSize = _defaultCameraSize;
        _cameraTransform.position = _initialCameraPosition;
        _avatarTransform.position = _initialAvatarPosition;
        _previousAvatarPositionX = _initialAvatarPosition.x;
    }

    /// <summary>
    /// The background sits at y equal to minus the default size, the line the camera's bottom edge
    /// stays on during regular gameplay.
    /// </summary>
    public void UpdateBackground()
    {
        _backgroundTransform.position =
            new Vector2(_cameraTransform.position.x, -_defaultCameraSize);
        foreach (var pv in _parallaxViews)
        {
            // Speed 1 keeps a layer fixed in the world, and speed 0 makes it move with the camera.
            // For example, speed 0.25 with the camera at x 20 puts the layer at its initial x plus
            // 15.
            pv.SpriteRenderer.transform.position =
                new Vector2(pv.initialPosX + _cameraTransform.position.x * (1 - pv.Speed), pv.initialPosY);
        }
    }


    public void SetInitialPosition(Vector3 initialAvatarPosition)
    {
        _initialAvatarPosition = initialAvatarPosition;
        _previousAvatarPositionX = _initialAvatarPosition.x;
    }

    /// <summary>
    /// Below 80% of the default size in height (4 when the default is 5), the zoom eases back by
    /// 0.05 per frame. Higher up, the view grows to keep the avatar in frame. For example, with a
    /// default of 5, y 7 asks for 8.25, and the result is capped at 10.
    /// </summary>
    public void UpdateZoomForRegularGameplay()
    {
        if (_avatarTransform.position.y < (_defaultCameraSize * 4.0f / 5.0f))
        {
            if (_camera.orthographicSize > _defaultCameraSize)
            {
                _camera.orthographicSize -= 0.05f;
            }
            else
            {
                _camera.orthographicSize = _defaultCameraSize;
            }
        }
        else
        {
            _camera.orthographicSize = Mathf.Max(_camera.orthographicSize, _avatarTransform.position.y + _defaultCameraSize / 4.0f);
            _camera.orthographicSize =
                Mathf.Min(_defaultCameraSize * 2f, _camera.orthographicSize);
        }
        // y = size − default keeps the camera's bottom edge at minus the default size, so zooming
        // out reveals more sky while the ground stays put.
        _cameraTransform.position = new Vector3(
            _cameraTransform.position.x,
            _camera.orthographicSize - _defaultCameraSize,
            -10
        );
    }

    /// <summary>
    /// cameraX equals avatar x plus 0.2 times the view width. With size 5 and aspect 0.5 the view
    /// is 5 wide, so the camera sits 1 unit ahead of the avatar. The y of 0 set here is replaced by
    /// UpdateZoomForRegularGameplay.
    /// </summary>
    public void FollowAvatarPositionForRegularGameplay()
    {
        var avatarPosition = _avatarTransform.position;
        var cameraViewWidth = 2f * _camera.orthographicSize * _camera.aspect;
        var deltaX = avatarPosition.x - _previousAvatarPositionX;
        var directionCompensation = deltaX > 0 ? FORWARD_PERCENT : BACKWARD_PERCENT;
        var cameraX = avatarPosition.x + cameraViewWidth / 2 - cameraViewWidth * directionCompensation;
        // Near the level's left edge the camera does not move and the previous x is left
        // unchanged.
        if (cameraX < 0)
        {
            return;
        }

        _cameraTransform.position = new Vector3(cameraX, 0f, -10.0f);
        _previousAvatarPositionX = avatarPosition.x;
    }

    /// <summary>
    /// Zooms in by about 9% per call until the size drops below 2.
    /// </summary>
    public void UpdateZoomForFinishLine()
    {
        if (_camera.orthographicSize < 2)
        {
            return;
        }

        _camera.orthographicSize /= 1.1f;
    }

    /// <summary>
    /// Centres the avatar on both axes, except where that would put the camera x below 0.
    /// </summary>
    public void FollowAvatarPositionForFinishLine()
    {
        var avatarPosition = _avatarTransform.position;
        var cameraViewWidth = 2f * _camera.orthographicSize * _camera.aspect;
        var cameraViewHeight = 2f * _camera.orthographicSize;
        var computationX = .5f;
        var computationY = .5f;
        var cameraX = avatarPosition.x + cameraViewWidth / 2 - cameraViewWidth * computationX;
        var cameraY = avatarPosition.y + cameraViewHeight / 2 - cameraViewHeight * computationY;

        if (cameraX < 0)
        {
            return;
        }

        _cameraTransform.position = new Vector3(cameraX, cameraY, -10.0f);
        _previousAvatarPositionX = avatarPosition.x;
    }
}
