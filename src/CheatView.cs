/*
 * Wraps a level dropdown, a reload button and a "play next level" toggle behind C# events, so
 * callers subscribe to CheatView instead of to the UI controls. Setup must run once before use: it
 * fills the dropdown and wires the dropdown and toggle callbacks to private handlers that re-raise
 * them. Each event starts with an empty lambda, so raising it with no subscribers does not throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CheatView : MonoBehaviour
{
    [SerializeField]
    private Button Reload;
    [SerializeField]
    private LevelSelectDropdown LevelsDropdown;
    [SerializeField]
    private Toggle PlayNextLevelWhenLevelFinishes;

    public event Action<int> OnLevelSelected = (int a) => { };

    public event Action OnReloadTapped = () => { };

    public event Action OnNewLevelSelected = () => { };

    public event Action<bool> OnPlayNextLevelWhenLevelFinishesChanged = (bool a) => { };

    #region  Unity Methods

    private void OnValidate()
    {
    }
    #endregion

    #region  Public Methods

    /// <summary>
    /// Every call adds the handlers again, so calling Setup twice makes each selection or toggle
    /// change raise the matching event twice.
    /// </summary>
    public void Setup(LevelList levelList, Storage storage)
    {
        LevelsDropdown.Setup(levelList, storage);
        LevelsDropdown.OnLevelSelected += HandleLevelSelected;
        LevelsDropdown.OnNewLevelSelected += HandleNewLevelSelected;
        PlayNextLevelWhenLevelFinishes.onValueChanged.AddListener(HandlePlayNextValueChanged);
    }

    public void ForceCurrentLevelId(int levelId)
    {
        LevelsDropdown.ForceCurrentLevelId(levelId);
    }

    /// <summary>
    /// Setting isOn fires the toggle's onValueChanged when the value actually changes, so after
    /// Setup this also raises OnPlayNextLevelWhenLevelFinishesChanged.
    /// </summary>
    public bool PlayNext { set { PlayNextLevelWhenLevelFinishes.isOn = value; } }

    public bool IsReloadButtonEnabled { set { Reload.interactable = value; } }

    /// <summary>
    /// The button is disabled before OnReloadTapped is raised and stays disabled until something
    /// sets IsReloadButtonEnabled to true, which blocks repeated taps meanwhile.
    /// </summary>
    public void HandleReloadTapped()
    {
        IsReloadButtonEnabled = false;
        OnReloadTapped();
    }

    #endregion
    #region  Private Methods

    private void HandleNewLevelSelected()
    {
        OnNewLevelSelected();
    }

    private void HandlePlayNextValueChanged(bool isOn)
    {
        OnPlayNextLevelWhenLevelFinishesChanged(isOn);
    }

    private void HandleLevelSelected(int levelId)
    {
        OnLevelSelected(levelId);
    }

    #endregion

}
