/*
 * An asset for one parallax layer, holding its sprite, its x and y position and its speed.
 */
using UnityEngine;

namespace com.lorsaro.theme
{
    public class ParallaxElements : ScriptableObject
    {
        public Sprite Sprite;
        public float PositionX;
        public float PositionY;
        public float Speed;

        private void OnValidate()
        {
        }
    }
}
