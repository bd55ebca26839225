/*
 * Fades a black panel in over half the duration, calls onHid while the screen is fully black,
 * fades back out over the other half, then calls onShowed.
 */
using DG.Tweening;
using UnityEngine;

public class InBetweenLevelsView : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup BlackPanel;

    public void ShowAndHide(float duration, System.Action onHid, System.Action onShowed)
    {
        BlackPanel.DOFade(1f, duration / 2f)
        .OnComplete(() =>
        {
            onHid();
            BlackPanel.DOFade(0f, duration / 2f)
            .OnComplete(() =>
            {
                onShowed();
            });
        });
    }
}
