/*
 * Draws one textured Vectrosity line across the screen once at start, with textureScale applied
 * before drawing. The left end's y is random below half the screen height; the right end's y is
 * anywhere up to the full height.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

// Draw a textured line with a uniform texture scale
public class UniformTexturedLine : MonoBehaviour {

    public Texture lineTexture;
	public float lineWidth = 8.0f;
	public float textureScale = 1.0f;
	
	void Start () {
        List<Vector2> points = new List<Vector2>();
        points.Add(new Vector2(0, Random.Range(0, Screen.height / 2)));
        points.Add(new Vector2(Screen.width - 1, Random.Range(0, Screen.height)));
        VectorLine line = new VectorLine("Line", points, lineTexture, lineWidth);
		line.textureScale = textureScale;
		line.Draw();
	}
	
}
