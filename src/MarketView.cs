/*
 * Presents the market as one grid of tiles shared by a themes tab and a skins tab. On enable it
 * numbers the tiles in list order, subscribes to their clicks and raises OnViewEnabled; on disable
 * it unsubscribes and blocks input through the CanvasGroup. Tab, tile and close clicks are only
 * forwarded as events, and the owner answers by calling RenderAllThemes or RenderAllSkins with the
 * chosen index, which redraw the tiles and the tab highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MarketView : MonoBehaviour
{
    [SerializeField]
    private List<MarketElementView> MarketElements;
    [SerializeField]
    private List<Sprite> Themes;
    [SerializeField]
    private List<Sprite> Skins;
    [SerializeField]
    private Image ThemesSelectedTab;
    [SerializeField]
    private Image SkinsSelectedTab;

    private CanvasGroup _canvasGroup;

    #region  Events
    public event Action OnViewEnabled = () => { };
    public event Action OnCloseClicked = () => { };
    public event Action OnThemeCategorySelected = () => { };
    public event Action OnSkinCategorySelected = () => { };
    public event Action<int> OnMarketElementSelected = (int a) => { };
    #endregion

    #region  Unity Methods
    private void OnValidate()
    {
    }

    private void OnEnable() {
        if (_canvasGroup == null) {
             // Looked up once and cached; OnDisable also uses it, so a CanvasGroup must sit on the
             // same GameObject.
             _canvasGroup = this.GetComponent<CanvasGroup>();
        }
        
        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;
      
        int k = 0;
        foreach (var marketElement in MarketElements)
        {
            // Indices restart at 0 on each enable, so a tile's Index matches its position in
            // MarketElements. Subscribing here and unsubscribing in OnDisable keeps one handler
            // per tile across repeated enables.
            marketElement.Index = k++;
            marketElement.OnSelected += HandleMarketElementSelected;
        }
        
        OnViewEnabled();
    }
    
    private void OnDisable()
    {
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
        
        foreach (var marketElement in MarketElements)
        {
            marketElement.OnSelected -= HandleMarketElementSelected;
        }

    }
    #endregion

    public void HandleCloseClicked()
    {
        OnCloseClicked();
    }

    public void RenderAllSkins(int selected)
    {
        RenderIcons(Skins, selected);
        SelectSkinCategory();
    }

    public void RenderAllThemes(int selected)
    {
        RenderIcons(Themes, selected);
        SelectThemeCategory();
    }

    public void SelectThemeCategory()
    {
        SkinsSelectedTab.gameObject.SetActive(false);
        ThemesSelectedTab.gameObject.SetActive(true);
    }

    public void SelectSkinCategory()
    {
        SkinsSelectedTab.gameObject.SetActive(true);
        ThemesSelectedTab.gameObject.SetActive(false);
    }

    public void HandleThemeCategoryClicked()
    {
        OnThemeCategorySelected();
    }

    public void HandleSkinCategoryClicked()
    {
        OnSkinCategorySelected();
    }

    #region  Private Methods

    private void RenderIcons(List<Sprite> icons, int selected)
    {
        // Walks 18 tiles, so MarketElements needs at least 18 entries; tiles past icons.Count are
        // hidden, e.g. 12 themes leave tiles 12–17 inactive. An index with no visible tile
        // highlights nothing.
        for (int i = 0; i < 18; i++)
        {
            var element = MarketElements[i];

            element.gameObject.SetActive(i < icons.Count);

            element.SetSelected(element.Index == selected);
            if (i < icons.Count)
            {
                element.SetContent(icons[i]);
            }
        }
    }

    private void HandleMarketElementSelected(MarketElementView marketElementView)
    {
        Debug.Log("Selected "+marketElementView.Index);
        // Forwards the tile position, which is also the position in whichever sprite list is
        // currently rendered.
        OnMarketElementSelected(marketElementView.Index);
    }

    #endregion
}
