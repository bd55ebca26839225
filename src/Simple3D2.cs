using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

// Draw a 3D object with one line
public class Simple3D2 : MonoBehaviour {

	public TextAsset vectorCube; // An array of point vectors for drawing the object

	void Start () {
		// TextAsset bytes are read as point pairs forming line segments.
		List<Vector3> points = VectorLine.BytesToVector3List (vectorCube.bytes);
		VectorLine line = new VectorLine (gameObject.name, points, 2.0f);
		// Dynamic visibility lets the line follow this object's transform.
		VectorManager.ObjectSetup (gameObject, line, Visibility.Dynamic, Brightness.None);
	}
	
}
