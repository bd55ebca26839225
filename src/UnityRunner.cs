/*
 * Boots the game. Start logs an analytics event, sets the frame rate target and picks a level
 * gateway, and ContinueAppSetup then builds the mediators and hands everything to AppRunner. In
 * production the gateway is a FirebaseLevelLoader wrapping an OfflineLevelLoader, and setup
 * continues only after its asynchronous Setup calls back. Otherwise a PlayfabLevelLoader is used
 * and setup continues at once. A single UnityStorage and a single Tracker are shared by the ad
 * manager, the mediators and the app runner.
 */
using com.lorsaro.theme;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityRunner : MonoBehaviour
{
    [SerializeField] private Level Level;
    [SerializeField] private CheatView CheatView;
    [SerializeField] private MarketView MarketView;
    [SerializeField] private LoadingView LoadingView;
    [SerializeField] private HUDView HUDView;
    [SerializeField] private InBetweenLevelsView InBetweenLevelsView;
    [SerializeField] private TutorialView TutorialView;
    [SerializeField] private List<VisualThemeData> VisualThemes;
    [SerializeField] private AdManager AdManager;
    

    private AppRunner _appRunner;
    protected internal UnityStorage _storage;
    private LevelGateway _levelGateway;
    private IAdsService _adsService;

    private void OnValidate()
    {
    }

    private void Start()
    {
        Analytics.CustomEvent("app_start");
        Debug.Log("SWING STAR > UnityRunner::Start " + Time.realtimeSinceStartup);
        
        Application.targetFrameRate = 60;

        _storage = new UnityStorage();

        if (AppEnvironment.IsProduction)
        {
            // ContinueAppSetup runs whether or not Setup reports success.
            _levelGateway = new FirebaseLevelLoader(new OfflineLevelLoader(), _storage);
            (_levelGateway as FirebaseLevelLoader).Setup(isSuccess =>
            {
                Debug.Log("SWING STAR > _levelGateway.Setup completed" + Time.realtimeSinceStartup);
                ContinueAppSetup();

            });
        }
        else
        {
            _levelGateway = new PlayfabLevelLoader();
            ContinueAppSetup();
        }
        
    }

    private void ContinueAppSetup()
    {
        // This same Tracker is given to both the AdManager and the AppRunner.
        var tracker = new Tracker();
        AdManager.Tracker = tracker;

        // The cooldown is read from storage only once, here.
        AdManager.interstitialCooldown = _storage.InterstitialCooldown;

        var marketMediator = new UnityMarketMediator(MarketView, _storage);

        var gameplayMediator = new UnityGameplayMediator(Level, HUDView, _storage, TutorialView, VisualThemes);
        var loadingMediator = new UnityLoadingMediator(LoadingView);
        var inBetweenMediator = new UnityInBetweenLevelsMediator(InBetweenLevelsView);

        CheatMediator
            cheatMediator = null;
        // Production gets a dummy cheat mediator over the same view, while other builds get the
        // working one with access to Level and storage.
        if (AppEnvironment.IsProduction)
        {
            cheatMediator = new DummyCheatMediator(CheatView);
        }
        else
        {
            cheatMediator = new UnityCheatMediator(CheatView, Level, _storage);
        }

        _appRunner = new AppRunner(gameplayMediator, _storage, _levelGateway, loadingMediator, inBetweenMediator, Level, marketMediator, AdManager,
            tracker, cheatMediator);
        _appRunner.RunApp();
    }
}
