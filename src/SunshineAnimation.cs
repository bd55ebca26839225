/*
 * Fades a sprite to its shown color and spins it endlessly once Show is called. Disabling restores
 * the hidden color and identity rotation and kills the spin, so the next enable starts from the
 * hidden state.
 */
using DG.Tweening;
using UnityEngine;

public class SunshineAnimation : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer SpriteRenderer;
    [SerializeField]
    private Color FadeIn;
    [SerializeField]
    private Color FadeOut;
    Tweener _tween;

    private void OnEnable()
    {
        SpriteRenderer.color = FadeOut;
    }

    private void OnDisable()
    {
        SpriteRenderer.color = FadeOut;
        _tween.Kill();
        _tween = null;
        transform.rotation = Quaternion.identity;
    }

    public void Show()
    {
        SpriteRenderer.DOColor(FadeIn, 1f);
        // Turns to 361 degrees over 3 s, looping forever at constant speed.
        _tween = transform.DORotate(new Vector3(0f, 0f, 361f), 3f, RotateMode.FastBeyond360)
        .SetLoops(-1)
        .SetEase(Ease.Linear);
    }
}
