/*
 * An asset holding the avatar's sprite frame lists for roll, air, hang and dance states and the
 * transitions between them, plus two single hang sprites and a position offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.lorsaro.theme
{
    public class AvatarAnimationData : ScriptableObject
    {
        public List<Sprite> Roll;
        public List<Sprite> Air;
        public List<Sprite> RollToAir;
        public List<Sprite> AirToRoll;
        public List<Sprite> Hang0ToAir;
        public List<Sprite> Hang0ToRoll;
        public List<Sprite> Hang1ToAir;
        public List<Sprite> Hang1ToRoll;
        public Sprite Hang0Sprite;
        public Sprite Hang1Sprite;
        public Vector3 Offset;
        public List<Sprite> Dance0;
        public List<Sprite> Dance1;
        public List<Sprite> Dance2;
        
    }
}
