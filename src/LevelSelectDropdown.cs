/*
 * A TextMeshPro dropdown listing one "Level " option per entry of a LevelList, where a dropdown
 * index is a position in that list rather than a level id. Setup fills the options and selects the
 * stored current step; user changes then raise OnLevelSelected with that index.
 * ForceCurrentLevelId changes the selection without raising it by detaching the listener around
 * the change.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectDropdown : TMP_Dropdown
{
    public event Action<int> OnLevelSelected;

    private Storage _storage;
    private LevelList _levelList;

    public event Action OnNewLevelSelected;

    public void Setup(
        LevelList levelList,
        Storage storage,
        bool canAddNewLevel = false
    )
    {
        _storage = storage;
        PopulateDropdown(levelList, canAddNewLevel);

        // Assigned before AddDropdownListener, so on the first Setup the initial selection does
        // not raise OnLevelSelected.
        value = _storage.CurrentLevelStep;

        AddDropdownListener();
    }

    public void ForceCurrentLevelId(int levelId)
    {
        RemoveDropdownListener();
        SelectLevelId(levelId);
        AddDropdownListener();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        Debug.Log("clicked");

        var scrollbar = gameObject.GetComponentInChildren<Scrollbar>();
        // Scrolls the opened list toward the selected item, since scrollbar value 1 is the top:
        // with 20 levels and index 5 this gives 0.75. Needs Setup to have run so _levelList is
        // set.
        scrollbar.value = 1f - (this.value / (float)_levelList.Levels.Count);

    }

    #region  Private Methods

    private void AddDropdownListener()
    {
        onValueChanged.AddListener(HandleSelectedDropdownItem);
    }


    void HandlePointerClick(PointerEventData data)
    {

    }

    private void RemoveDropdownListener()
    {
        onValueChanged.RemoveListener(HandleSelectedDropdownItem);
    }

    private void HandleSelectedDropdownItem(int index)
    {
        // Unlike CheatView's events this one has no empty default, so a subscriber must exist
        // before the user picks an item.
        OnLevelSelected(index);
    }

    private void PopulateDropdown(LevelList levelList, bool canAddNewLevel)
    {
        _levelList = levelList;

        var options = new List<string>();

        var levels = _levelList.Levels;
        foreach (var level in levels)
        {
            // Option text is "Level " followed by the list entry itself.
            options.Add("Level " + level);
        }

        ClearOptions();
        AddOptions(options);
    }

    /// <summary>
    /// Linear search for the id's position: Levels [3, 7, 9] with id 7 gives index 1. An id not in
    /// the list leaves index equal to Levels.Count.
    /// </summary>
    private void SelectLevelId(int targetLevelId)
    {
        var index = 0;
        var levels = _levelList.Levels;
        foreach (var level in levels)
        {
            if (level == targetLevelId)
            {
                break;
            }
            index++;
        }
        value = index;
    }

    #endregion
}
