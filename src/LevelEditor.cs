/*
 * Runs a level editor scene. It connects through PlayfabLevelLoader, fills a level dropdown and
 * loads the chosen level into the Level component, where the user can draw, add, duplicate, remove
 * and save elements. Start wires up the config updaters, the zoom and pan helpers and the four
 * drawable builders, and nothing can load until the remote connection answers. Each edit changes
 * both the scene objects and the active LevelConfig, so the two stay in step until
 * HandleSaveTapped pushes the config. Taps arrive through InteractableLevelElement components, and
 * the mode flags decide what a tap does.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal class LevelEditor : MonoBehaviour
{
    // Serialized variables
    [SerializeField] private UnityEngine.Camera MainCamera;
    [SerializeField] private LevelSelectDropdown LevelSelectDropdown;
    [SerializeField] private TextMeshProUGUI SaveLabel;
    [SerializeField] private Button SaveButton;
    [SerializeField] private Level Level;
    [SerializeField] private PressableButton MoveForward;
    [SerializeField] private PressableButton MoveBackward;
    [SerializeField] private PressableButton ZoomIn;
    [SerializeField] private PressableButton ZoomOut;
    [SerializeField] private TextMeshProUGUI DeleteElementLabel;
    [SerializeField] private TextMeshProUGUI DuplicateElementLabel;
    [SerializeField] private TextMeshProUGUI TerrainButtonLabel;
    [SerializeField] private TextMeshProUGUI JumperButtonLabel;
    [SerializeField] private TextMeshProUGUI KillerButtonLabel;
    [SerializeField] private TextMeshProUGUI ObstacleButtonLabel;
    [SerializeField] private TMP_Dropdown CreateObjectDropdown;
    [SerializeField] private Button TerrainButton;
    [SerializeField] private Button JumperButton;
    [SerializeField] private Button KillerButton;
    [SerializeField] private Button ObstacleButton;
    [SerializeField] private TextMeshProUGUI SnapLabel;
    [SerializeField] private GridRenderer GridRenderer;
    [SerializeField] private List<GameObject> CreatablePrefabs;
    [SerializeField] private com.lorsaro.theme.VisualThemeData Theme;
    // Private variables

    private PlayfabLevelLoader _remoteConnection;
    
    private PhysicsConfig _physicsConfig;
    private Storage _storage;
    /// <summary>
    /// Filled once the connection returns and indexed by level step, so both the dropdown's step
    /// and the stored CurrentLevelStep index it directly.
    /// </summary>
    private List<LevelConfig> _levels;
    /// <summary>
    /// Stays null until the first level loads. Save returns early while it is null, and the add and
    /// duplicate handlers expect it to be set.
    /// </summary>
    private LevelConfig _activeLevel;

    /// <summary>
    /// These mode toggles are flipped by the button handlers. Delete and duplicate are one-shot:
    /// the next element tap clears them.
    /// </summary>
    private bool _isDeleteActive;
    private bool _isCreateTerrainActive;
    private bool _isCreateObstacleActive;
    private bool _isCreateKillerActive;
    private bool _isCreateJumperActive;
    /// <summary>
    /// Flips in step with the builders' own snapping and drives only the label.
    /// </summary>
    private bool _isSnapping;

    private IConfigUpdater _configUpdater;
    private IZoomer _zoomer;
    private ILevelNavigator _levelNavigator;
    private bool _isDuplicateActive;

    /// <summary>
    /// A shift in world units along x for duplicated hooks and drawables, so a copy does not sit on
    /// top of its original.
    /// </summary>
    private const float DUPLICATE_OFFSET = 1f;

    private void OnValidate()
    {
    }

    private void Start()
    {
        // When saving, the updaters copy live scene values for the avatar spawn, the finish line,
        // the hooks and the drawables back into a LevelConfig.
        _configUpdater = new ConfigUpdater(
            new AvatarSpawnPositionUpdater(Level),
            new FinishLinePositionUpdater(Level),
            new HookConfigUpdater(Level),
            new DrawableConfigUpdater(Level));
        
        // Both helpers are added to this same GameObject, so their Update runs every frame next to
        // the editor.
        _zoomer = gameObject.AddComponent<Zoomer>();
        _zoomer.Setup(MainCamera, ZoomIn, ZoomOut);
        _levelNavigator = gameObject.AddComponent<LevelNavigator>();
        _levelNavigator.Setup(MainCamera, MoveBackward, MoveForward);

        // The builders start inactive, and a builder is switched on only while its create button
        // shows END.
        Level.TerrainBuilder.SetActive(false);
        Level.ObstacleBuilder.SetActive(false);
        Level.JumperBuilder.SetActive(false);
        Level.KillerBuilder.SetActive(false);

        // Every builder reports new vertex markers to one handler.
        Level.TerrainBuilder.OnVertexCreated += HandleDrawableVertexCreated;
        Level.ObstacleBuilder.OnVertexCreated += HandleDrawableVertexCreated;
        Level.JumperBuilder.OnVertexCreated += HandleDrawableVertexCreated;
        Level.KillerBuilder.OnVertexCreated += HandleDrawableVertexCreated;

        RefreshTerrainButtonText();
        RefreshObstacleButtonText();
        RefreshJumperButtonText();
        RefreshKillerButtonText();
        RefreshSnappingLabel();
        Level.ShouldNotUpdate = true;
        
        CreateObjectDropdown.onValueChanged.AddListener(HandleCreateObjectValueChanged);
        
        // Open remote connection
        _storage = new UnityStorage();
        _remoteConnection = new PlayfabLevelLoader();
        // Once connected, the levels fill the dropdown and the stored step's level is loaded; saving
        // relies on this connection being ready by then.
        _remoteConnection.Connect(result => _remoteConnection.GetLevels((levels, physicsConfig) =>
        {
            // Select with an index turns each list entry into the config for its step, ignoring
            // the entry's value. For example, three levels give GetLevelConfig(0), (1) and (2).
            _levels = levels.LevelList.Levels.Select((level, step) => levels.GetLevelConfig(step)).ToList();
            _physicsConfig = physicsConfig;
            Level.ApplyTheme(Theme);
            LevelSelectDropdown.Setup(levels.LevelList, _storage);
            // The dropdown passes a step, and that step indexes _levels.
            LevelSelectDropdown.OnLevelSelected += step => HandleLevelSelected(_levels[step]);
            LoadSelectedLevel();
        }));
    }

    public void HandleRemoveElementClicked()
    {
        // Delete mode also ends through this same method when an element is tapped.
        _isDeleteActive = !_isDeleteActive;
        DeleteElementLabel.text = _isDeleteActive ? "Tap to remove" : "Remove Element";
    }

    public void HandleNewHookTapped()
    {
        // The new hook is placed at the camera's x, which is the horizontal centre of the view, at
        // height 0.
        var newHookConfig = _activeLevel.AddNewHookConfig(MainCamera.transform.position.x, 0f);
        var hook = Level.CreateHook(newHookConfig);
        AddInteraction(hook.gameObject);
    }

    public void HandleNewTerrainTapped()
    {
        // The first tap starts drawing with the terrain builder, and the second tap builds the
        // shape and ends the mode. The other create buttons are locked in between.
        _isCreateTerrainActive = !_isCreateTerrainActive;
        RefreshTerrainButtonText();
        RefreshNewButtons(TerrainButton, _isCreateTerrainActive);
        ProcessNewButtonPress(_isCreateTerrainActive, Level.TerrainBuilder);
    }
    
    public void HandleNewObstacleTapped()
    {
        _isCreateObstacleActive = !_isCreateObstacleActive;
        RefreshObstacleButtonText();
        RefreshNewButtons(ObstacleButton, _isCreateObstacleActive);
        ProcessNewButtonPress(_isCreateObstacleActive, Level.ObstacleBuilder);
    }

    /// <summary>
    /// When a mode starts, the builder is only enabled. When it ends, the drawn shape is built into
    /// the active level, the builder is disabled and the result is made tappable. A null Build
    /// result ends the mode with nothing added.
    /// </summary>
    private void ProcessNewButtonPress(bool isCreateActive, AbstractDrawableBuilder builder)
    {
        if (isCreateActive)
        {
            builder.SetActive(true);
            return;
        }
            
        var built = builder.Build(_activeLevel);
        builder.SetActive(false);
        if (built == null)
            return;
            
        AddInteraction(built.gameObject);
    }

    /// <summary>
    /// While a create mode is active, only its own button stays clickable; when the mode ends, all
    /// four buttons are enabled. For example, with Terrain active, Terrain is true and Obstacle,
    /// Jumper and Killer are false.
    /// </summary>
    private void RefreshNewButtons(Button onlyInteractable, bool isActive)
    {
        TerrainButton.interactable = !isActive || TerrainButton == onlyInteractable;
        ObstacleButton.interactable = !isActive || ObstacleButton == onlyInteractable;
        JumperButton.interactable = !isActive || JumperButton == onlyInteractable;
        KillerButton.interactable = !isActive || KillerButton == onlyInteractable;
    }

    public void HandleNewKillerTapped()
    {
        _isCreateKillerActive = !_isCreateKillerActive;
        RefreshKillerButtonText();
        RefreshNewButtons(KillerButton, _isCreateKillerActive);
        ProcessNewButtonPress(_isCreateKillerActive, Level.KillerBuilder);
    }
    
    public void HandleNewJumperTapped()
    {
        _isCreateJumperActive = !_isCreateJumperActive;
        RefreshJumperButtonText();
        RefreshNewButtons(JumperButton, _isCreateJumperActive);
        ProcessNewButtonPress(_isCreateJumperActive, Level.JumperBuilder);
    }

    private void RefreshTerrainButtonText()
    {
        TerrainButtonLabel.text = _isCreateTerrainActive ? "END Terrain" : "Terrain";
    }

    private void RefreshObstacleButtonText()
    {
        ObstacleButtonLabel.text = _isCreateObstacleActive ? "END Obstacle" : "Obstacle";
    }

    private void RefreshKillerButtonText()
    {
        KillerButtonLabel.text = _isCreateKillerActive ? "END Killer" : "Killer";
    }

    private void RefreshJumperButtonText()
    {
        JumperButtonLabel.text = _isCreateJumperActive ? "END Jumper" : "Jumper";
    }

    /// <summary>
    /// Each tappable element gets a new InteractableLevelElement and a tap listener.
    /// </summary>
    private void AddInteraction(GameObject go)
    {
        AddInteractionListener(go.AddComponent<InteractableLevelElement>());
    }

    public void HandleSaveTapped()
    {
        if (_activeLevel == null)
            return;

        //Update all dynamic parameters
        _configUpdater.UpdateConfig(_activeLevel);

        // The button stays disabled until SaveLevel calls back.
        SaveLabel.text = "SAVING...";
        SaveButton.interactable = false;
        // The button is re-enabled whether or not the save succeeded, so a failed save can be
        // tried again.
        _remoteConnection.SaveLevel(_activeLevel, isSaved =>
        {
            SaveLabel.text = isSaved ? "Save Level" : "SAVE FAILED";
            SaveButton.interactable = true;
        });
    }

    public void HandleDeleteTapped()
    {
    }

    public void ToggleGrid()
    {
        GridRenderer.Toggle();
    }

    public void HandleResetViewTapped()
    {
        ResetView();
    }

    public void HandleDuplicateTapped()
    {
        _isDuplicateActive = !_isDuplicateActive;
        DuplicateElementLabel.text = _isDuplicateActive ? "Tap to duplicate" : "Duplicate Element";
    }

    /// <summary>
    /// The editor flag and every builder's snapping flip together, so the label follows them.
    /// </summary>
    public void HandleToggleSnap()
    {
        _isSnapping = !_isSnapping;
        Level.TerrainBuilder.ToggleSnapping();
        Level.ObstacleBuilder.ToggleSnapping();
        Level.JumperBuilder.ToggleSnapping();
        Level.KillerBuilder.ToggleSnapping();

        RefreshSnappingLabel();
    }

    /// <summary>
    /// Undo goes to all four builders, not only the terrain builder.
    /// </summary>
    public void UndoTerrainDraw()
    {
        Level.TerrainBuilder.Undo();
        Level.ObstacleBuilder.Undo();
        Level.JumperBuilder.Undo();
        Level.KillerBuilder.Undo();
    }

    /// <summary>
    /// Index 0 is the resting entry. Resetting the value to 0 below raises this handler again with
    /// 0, and this check then returns at once.
    /// </summary>
    private void HandleCreateObjectValueChanged(int index)
    {
        if (index == 0)
            return;
        
        var selectedObjectId = CreateObjectDropdown.value;
        Debug.Log("Selected object " + selectedObjectId);

        switch (selectedObjectId)
        {
            case 1:
            {
                break;
            }
            case 2:
            {
                break;
            }
        }

        CreateObjectDropdown.value = 0;
    }

    private void ResetView()
    {
        _zoomer.ResetZoom();
        _levelNavigator.ResetNavigation();
    }

    private void LoadSelectedLevel()
    {
        // The stored CurrentLevelStep is used as an index into _levels.
        LoadLevel(_levels[_storage.CurrentLevelStep]);
    }

    private void RefreshSnappingLabel()
    {
        SnapLabel.text = _isSnapping ? "Snap: ON" : "Snap: OFF";
    }

    private void HandleDrawableVertexCreated(SpriteRenderer spriteRenderer, Vector2 vertex)
    {
        // The marker is reparented under the editor and placed at the vertex's world position.
        spriteRenderer.transform.SetParent(transform);
        spriteRenderer.transform.position = vertex;
    }

    /// <summary>
    /// Makes the config active, rebuilds the scene from it, and then adds tap interaction to the
    /// avatar, every hook, every drawable and the finish line. FindObjectOfType expects one Avatar
    /// and one FinishLine to exist in the scene.
    /// </summary>
    private void LoadLevel(LevelConfig levelConfig)
    {
        _activeLevel = levelConfig;
        Level.LoadLevel(levelConfig, _physicsConfig);

        var avatar = FindObjectOfType<Avatar>();
        AddInteraction(avatar.gameObject);
        
        foreach (var hook in Level.Hooks)
        {
            AddInteraction(hook.gameObject);
        }

        foreach (var drawable in Level.AllDrawables)
        {
            AddInteraction(drawable.gameObject);
        }

        var finishLine = FindObjectOfType<FinishLine>();
        AddInteraction(finishLine.gameObject);
    }

    private void AddInteractionListener(InteractableLevelElement element)
    {
        // Removing the handler before adding it keeps a single subscription when the same element
        // is registered again.
        element.OnTapped -= HandleInteractableLevelElementTapped;
        element.OnTapped += HandleInteractableLevelElementTapped;
    }
    
    /// <summary>
    /// Duplicate mode takes precedence over delete mode when both are on, and a tap with neither
    /// mode on does nothing.
    /// </summary>
    private void HandleInteractableLevelElementTapped(InteractableLevelElement element)
    {
        if (_isDuplicateActive)
        {
            // Duplicate mode is one-shot, just like delete mode, and is switched off by this call.
            HandleDuplicateTapped();
            
            // Hook
            if (element.GetComponent<Hook>() != null)
            {
                Debug.Log("Duplicate hook " + element.GetComponent<Hook>().Id);
                var position = element.transform.position;
                // The copy lands one DUPLICATE_OFFSET to the right at the same height. For
                // example, a hook at (4, 2) gets a new config at (5, 2).
                AddInteraction(Level.CreateHook(_activeLevel.AddNewHookConfig(position.x + DUPLICATE_OFFSET, position.y)).gameObject);
            }

            // Platform
            if (element.GetComponent<DrawableElementContainer>() != null)
            {
                Debug.Log("Duplicate drawable element " + element.GetComponent<DrawableElementContainer>().Id);
                DuplicateDrawable(element.GetComponent<DrawableElementContainer>());
            }
        }
        else if (_isDeleteActive)
        {
            // Turns delete mode off, so each removal needs a new Remove Element tap.
            HandleRemoveElementClicked();
            
            element.OnTapped -= HandleInteractableLevelElementTapped;
            
            // Hook
            if (element.GetComponent<Hook>() != null)
            {
                var hook = element.GetComponent<Hook>();
                
                // The hook leaves both scene lists and the config, so a later save no longer
                // contains it.
                Level.Hooks.Remove(hook);
                Level.HookTransforms.Remove(hook.GetComponent<Transform>());
                
                // If no config has that Id, FirstOrDefault gives null and Remove leaves the list
                // unchanged.
                _activeLevel.Hooks.Remove(_activeLevel.Hooks.FirstOrDefault(x => x.Id == hook.Id));
                Destroy(element.gameObject);
            }

            // Platform
            if (element.GetComponent<DrawableElementContainer>() != null)
            {
                var container = element.GetComponent<DrawableElementContainer>();
                // The first element's type decides which scene list and which config list lose the
                // container; the config entry is matched by Id.
                if (container.Elements[0] is TerrainElement)
                {
                    Level.Terrains.Remove(container);
                    Level.AllDrawables.Remove(container);
                    _activeLevel.Terrain.Remove(_activeLevel.Terrain.FirstOrDefault(x => x.Id == container.Id));
                }
                
                if (container.Elements[0] is ObstacleElement)
                {
                    Level.Obstacles.Remove(container);
                    Level.AllDrawables.Remove(container);
                    _activeLevel.Obstacle.Remove(_activeLevel.Obstacle.FirstOrDefault(x => x.Id == container.Id));
                }
                
                if (container.Elements[0] is JumperElement)
                {
                    Level.Jumpers.Remove(container);
                    Level.AllDrawables.Remove(container);
                    _activeLevel.Jumper.Remove(_activeLevel.Jumper.FirstOrDefault(x => x.Id == container.Id));
                }
                
                if (container.Elements[0] is KillerElement)
                {
                    Level.Killers.Remove(container);
                    Level.AllDrawables.Remove(container);
                    _activeLevel.Killer.Remove(_activeLevel.Killer.FirstOrDefault(x => x.Id == container.Id));
                }
                
                Destroy(element.gameObject);
            }
        }
    }

    /// <summary>
    /// The copy sits beside the original and joins the level config and the level's lists like a
    /// newly built drawable, so saving keeps it.
    /// </summary>
    private void DuplicateDrawable(DrawableElementContainer container)
    {
        // As in delete, the first element decides the type, and anything that is not terrain,
        // obstacle or jumper is treated as a killer.
        var first = container.Elements[0];
        if (first is TerrainElement)
        {
            DuplicateDrawable(container, _activeLevel.Terrain, _activeLevel.AddNewTerrainConfig, Level.TerrainBuilder, Level.Terrains);
        }
        else if (first is ObstacleElement)
        {
            DuplicateDrawable(container, _activeLevel.Obstacle, _activeLevel.AddNewObstacleConfig, Level.ObstacleBuilder, Level.Obstacles);
        }
        else if (first is JumperElement)
        {
            DuplicateDrawable(container, _activeLevel.Jumper, _activeLevel.AddNewJumperConfig, Level.JumperBuilder, Level.Jumpers);
        }
        else
        {
            DuplicateDrawable(container, _activeLevel.Killer, _activeLevel.AddNewKillerConfig, Level.KillerBuilder, Level.Killers);
        }
    }

    private void DuplicateDrawable(
        DrawableElementContainer container,
        List<DrawableConfig> configs,
        System.Func<List<DrawableBlockElementConfig>, float, float, DrawableConfig> addNewConfig,
        AbstractDrawableBuilder builder,
        List<DrawableElementContainer> levelDrawables)
    {
        // Copies each block's Id, Length and Rotation into new config objects, so the copy's
        // config does not share objects with the original's. First throws if no config has the
        // container's Id.
        var elements = configs.First(x => x.Id == container.Id).Elements
            .Select(x => new DrawableBlockElementConfig { Id = x.Id, Length = x.Length, Rotation = x.Rotation })
            .ToList();
        var position = container.transform.position;
        // addNewConfig registers the copy in the active level config, and the builder then creates
        // the scene object from that config.
        var copy = builder.CreateFromConfig(addNewConfig(elements, position.x + DUPLICATE_OFFSET, position.y));
        levelDrawables.Add(copy);
        Level.AllDrawables.Add(copy);
        AddInteraction(copy.gameObject);
    }

    private void HandleNewLevelSelected()
    {
    }

    /// <summary>
    /// Selecting a level also resets zoom and pan.
    /// </summary>
    private void HandleLevelSelected(LevelConfig config)
    {
        LoadLevel(config);
        ResetView();
    }
}
