/*
 * Forwards UI pointer down and up events to the two callbacks stored by Register. Register must be
 * called before the first press, because the handlers invoke the stored delegates directly.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PressableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Action _onDown;
    private Action _onUp;

    public void Register(Action onDown, Action onUp)
    {
        _onUp = onUp;
        _onDown = onDown;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _onDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _onUp();
    }
}
