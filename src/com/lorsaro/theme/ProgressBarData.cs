/*
 * An asset holding the progress bar's text colour and its empty and full sprites.
 */
using UnityEngine;

namespace com.lorsaro.theme
{
    public class ProgressBarData : ScriptableObject
    {
        public Color TextColor;
        public Sprite Empty;
        public Sprite Full;
    }
}
