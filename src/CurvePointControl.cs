using UnityEngine;

// In the "Draw Curve" demo, this script lets the control points be dragged.

public class CurvePointControl : MonoBehaviour {

	public int objectNumber;
	public GameObject controlObject;
	public GameObject controlObject2;
	
	void OnMouseDrag () {
		// Calculates mouse position as a value in viewport space
		transform.position = DrawCurve.cam.ScreenToViewportPoint(Input.mousePosition);

		// Passes screen position, not viewport, so DrawCurve converts it itself.
		DrawCurve.use.UpdateLine(objectNumber, Input.mousePosition, gameObject);
	}

}
