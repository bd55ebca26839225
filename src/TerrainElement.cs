/*
 * Drawable element type with no behaviour beyond the inherited id.
 */
using UnityEngine;

public class TerrainElement : DrawableElement
{
}
