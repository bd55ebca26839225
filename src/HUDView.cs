/*
 * Drives the in-game heads-up display: current and next level numbers, a fill-based progress bar,
 * themed colors for the pause and restart icons, and a button for themes and skins that slides in
 * and out. Start records that button's visible x position, which SetThemesAndSkinsVisibility
 * tweens back to or away from, so that call relies on Start having run first.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDView : MonoBehaviour, HUDUpdater
{
    [SerializeField]
    private TextMeshProUGUI CurrentLevel;
    [SerializeField]
    private TextMeshProUGUI NextLevel;
    [SerializeField]
    private Image EmptyProgress;
    [SerializeField]
    private Image FullProgress;
    [SerializeField]
    private Image Pause;
    [SerializeField]
    private Image Restart;
    [SerializeField]
    private Button ThemesAndSkins;

    private float _themesAndSkinsShownX;

    #region  Unity Methods

    private void OnValidate()
    {
    }

    private void Start()
    {
        _themesAndSkinsShownX = ThemesAndSkins.transform.localPosition.x;
    }
    #endregion

    #region  Public Methods

    public void SetLevel(int level)
    {
        CurrentLevel.text = level.ToString();
        // The next-level label is always level + 1, e.g. 4 shows "4" and "5"; progress then resets
        // to the empty bar.
        NextLevel.text = (level + 1).ToString();
        SetLevelCompletion(0f);
    }

    public void SetThemesAndSkinsVisibility(bool value)
    {

        ThemesAndSkins.interactable = value;

        // Hiding moves the button right by its own width over 0.5 s; showing returns it to the x
        // recorded in Start. Interactable changes at once, before the tween ends.
        ThemesAndSkins.transform.DOLocalMoveX(
            value
            ? _themesAndSkinsShownX
            : _themesAndSkinsShownX + (ThemesAndSkins.transform as RectTransform).sizeDelta.x,
            .5f
        );
    }

    public void SetLevelCompletion(float percent)
    {
        // Maps 0–1 completion onto a fill of 0.138–1.0, so 0 still shows a 13.8% fill and 0.5
        // gives 0.569.
        FullProgress.fillAmount = 0.138f + 0.862f * percent;
    }

    public void ApplyTheme(
        com.lorsaro.theme.ProgressBarData progressBar,
        com.lorsaro.theme.PauseData pause
    )
    {
        EmptyProgress.sprite = progressBar.Empty;
        FullProgress.sprite = progressBar.Full;
        CurrentLevel.faceColor = progressBar.TextColor;
        NextLevel.faceColor = progressBar.TextColor;

        Pause.color = pause.PauseColor;
        Restart.color = pause.PauseColor;

    }
    #endregion
}
