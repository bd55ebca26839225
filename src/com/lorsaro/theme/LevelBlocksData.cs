/*
 * An asset holding one sprite per level block kind: ground, terrain, obstacle, jumper and killer.
 */
using UnityEngine;

namespace com.lorsaro.theme
{
    public class LevelBlocksData : ScriptableObject
    {
        public Sprite Ground;
        public Sprite Terrain;
        public Sprite Obstacle;
        public Sprite Jumper;
        public Sprite Killer;

        private void OnValidate()
        {
        }
    }
}
