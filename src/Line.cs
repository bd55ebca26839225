/*
 * Draws one 2-pixel Vectrosity line across the full screen width at start, with each end at a
 * random height.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

// Draw a single line
public class Line : MonoBehaviour {

	void Start () {
        List<Vector2> points = new List<Vector2>();
        points.Add(new Vector2(0, Random.Range(0, Screen.height)));
        points.Add(new Vector2(Screen.width - 1, Random.Range(0, Screen.height)));
		VectorLine line = new VectorLine("Line", points, 2.0f);
		line.Draw();
	}
	
}
