/*
 * An asset holding the single colour used for pause.
 */
using UnityEngine;

namespace com.lorsaro.theme
{
    public class PauseData : ScriptableObject
    {
        public Color PauseColor;
    }
}
