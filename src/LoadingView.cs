/*
 * Shows a loading overlay whose label cycles through zero to three dots once per second while
 * enabled, plus a development label outside production. Close stops the dot animation, fades the
 * canvas group out over half a second, then deactivates the object.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LoadingView : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup CanvasGroup;
    [SerializeField]
    private TextMeshProUGUI LoadingLabel;
    [SerializeField]
    private TextMeshProUGUI DevelopmentLabel;

    int dotCount;
    Coroutine _animation;

    #region  Unity Methods

    private void OnValidate()
    {
    }

    private void OnEnable()
    {
        // The coroutine handle is kept so Close can stop this exact animation.
        _animation = StartCoroutine(UpdateLoadingText());
        DevelopmentLabel.gameObject.SetActive(!AppEnvironment.IsProduction);
    }
    #endregion

    #region  Public Methods
    public void Close()
    {
        StopCoroutine(_animation);
        CanvasGroup.DOFade(0f, 0.5f)
        .OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
    #endregion

    #region  Private Methods

    private IEnumerator UpdateLoadingText()
    {

        while (true)
        {
            dotCount++;
            // The count runs 1, 2, 3, 0 and repeats; dotCount is not reset on enable, so
            // re-enabling resumes from the previous count.
            if (dotCount > 3)
            {
                dotCount = 0;
            }

            string text = string.Empty;

            switch (dotCount)
            {
                case 1:
                    text += ".";
                    break;
                case 2:
                    text += "..";
                    break;
                case 3:
                    text += "...";
                    break;
                // A count of 0 leaves the label empty.
                default:
                    break;
            }

            LoadingLabel.text = text;

            yield return new WaitForSeconds(1f);
        }

    }

    #endregion
}
