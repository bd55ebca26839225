using System;

public class UnityInBetweenLevelsMediator
{
    private const float FADE_DURATION = 1f;

    private readonly InBetweenLevelsView _inBetweenLevelsView;

    public UnityInBetweenLevelsMediator(InBetweenLevelsView inBetweenLevelsView)
    {
        _inBetweenLevelsView = inBetweenLevelsView;
    }

    /// <summary>
    /// Fades to black, runs onHid while the screen is black, then fades back.
    /// </summary>
    public void ShowAndHide(Action onHid, Action onShowed)
    {
        _inBetweenLevelsView.ShowAndHide(FADE_DURATION, onHid, onShowed);
    }
}
