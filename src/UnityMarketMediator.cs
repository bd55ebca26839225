/*
 * Handles the market view's events. Opening the view or the themes tab shows the themes, and the
 * skins tab shows the skins, each with the stored choice marked. A pick is stored, the tab is
 * redrawn with it marked, and the matching event is raised. A single flag records which tab is
 * open, so a pick counts as a theme or a skin according to the tab shown last.
 */
using System;

/// <summary>
/// Runs the market view: themes tab first, the chosen theme or skin stored, marked and announced.
/// </summary>
public class UnityMarketMediator
{
    private readonly MarketView _marketView;
    private readonly Storage _storage;
    private bool _isSkinsTabOpen;

    public event Action<int> OnThemeSelected = a => { };
    public event Action<int> OnSkinSelected = a => { };

    public UnityMarketMediator(MarketView marketView, Storage storage)
    {
        _marketView = marketView;
        _storage = storage;
        // Enabling the view opens the themes tab, which clears the skins flag each time the market
        // appears.
        _marketView.OnViewEnabled += HandleThemeCategorySelected;
        _marketView.OnThemeCategorySelected += HandleThemeCategorySelected;
        _marketView.OnSkinCategorySelected += HandleSkinCategorySelected;
        _marketView.OnMarketElementSelected += HandleMarketElementSelected;
        _marketView.OnCloseClicked += HandleCloseClicked;
    }

    private void HandleThemeCategorySelected()
    {
        _isSkinsTabOpen = false;
        _marketView.RenderAllThemes(_storage.SelectedTheme);
    }

    private void HandleSkinCategorySelected()
    {
        _isSkinsTabOpen = true;
        _marketView.RenderAllSkins(_storage.SelectedSkin);
    }

    private void HandleMarketElementSelected(int index)
    {
        if (_isSkinsTabOpen)
        {
            // Storage is written before the event is raised, so anything that reads storage during
            // the event sees the new pick.
            _storage.SelectedSkin = index;
            _marketView.RenderAllSkins(index);
            OnSkinSelected(index);
        }
        else
        {
            _storage.SelectedTheme = index;
            _marketView.RenderAllThemes(index);
            OnThemeSelected(index);
        }
    }

    private void HandleCloseClicked()
    {
        _marketView.gameObject.SetActive(false);
    }
}
