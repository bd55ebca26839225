/*
 * One selectable tile in the market grid: it shows a sprite, toggles a highlight, and on click
 * raises OnSelected with itself so the owner can read its Index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MarketElementView : MonoBehaviour
{
    [SerializeField]
    private Image Content;
    [SerializeField]
    private Image Selected;

    public int Index { get; set; }

    public event Action<MarketElementView> OnSelected = (MarketElementView a) => { };

    private void OnValidate()
    {
    }

    public void HandleClicked()
    {
        OnSelected(this);
    }

    public void SetSelected(bool value)
    {
        Selected.gameObject.SetActive(value);
    }

    public void SetContent(Sprite sprite)
    {
        Content.sprite = sprite;
    }
}
