/*
 * An asset holding the three hook sprites for the ready, active and inactive states.
 */
using UnityEngine;

namespace com.lorsaro.theme
{
    public class HookData : ScriptableObject
    {
        public Sprite Ready;
        public Sprite Active;
        public Sprite InActive;

        private void OnValidate()
        {
        }
    }
}
