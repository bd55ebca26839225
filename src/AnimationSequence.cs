using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frames of one avatar animation, played in order by the renderer.
/// </summary>
public class AnimationSequence
{
    public List<Sprite> Frames;
}
