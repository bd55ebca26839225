/*
 * Plain data holder pairing a sprite renderer with a speed and a starting x and y.
 */
using UnityEngine;

public class ParallaxView
{
    public SpriteRenderer SpriteRenderer;
    public float Speed;
    public float initialPosX;
    public float initialPosY;
}
