/*
 * An asset describing a theme background: a camera colour, a static sprite with its height, and a
 * list of parallax layers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.lorsaro.theme
{
    public class BackgroundData : ScriptableObject
    {
        public Color CameraColor;
        public Sprite StaticBackground;
        public float StaticBackgroundHeight;
        public List<ParallaxElements> ParallaxElements;

        private void OnValidate()
        {
        }
    }
}
