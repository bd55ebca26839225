// Stand-in for the Vectrosity sample "Draw Curve": keeps the control points and computes the curve's points, draws no pixels.
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class DrawCurve : MonoBehaviour
{
    public static Camera cam;
    public static DrawCurve use;

    public VectorLine Curve;
    public List<Vector2> ControlPoints = new List<Vector2>();
    public int segments = 50;

    public void Setup()
    {
        use = this;
        Curve = new VectorLine("Curve", new List<Vector2>(), 2f);
        ComputeCurve();
    }

    public void UpdateLine(int objectNumber, Vector2 pos, GameObject go)
    {
        ControlPoints[objectNumber] = pos;
        ComputeCurve();
    }

    private void ComputeCurve()
    {
        if (Curve == null)
        {
            Curve = new VectorLine("Curve", new List<Vector2>(), 2f);
        }
        if (Curve.points2 == null)
        {
            Curve.points2 = new List<Vector2>();
        }
        Curve.points2.Clear();
        if (ControlPoints.Count >= 4)
        {
            Vector2 anchor1 = ControlPoints[0];
            Vector2 control1 = ControlPoints[1];
            Vector2 anchor2 = ControlPoints[2];
            Vector2 control2 = ControlPoints[3];
            for (int i = 0; i <= segments; i++)
            {
                float t = segments > 0 ? (float)i / segments : 0f;
                float u = 1f - t;
                float b0 = u * u * u;
                float b1 = 3f * u * u * t;
                float b2 = 3f * u * t * t;
                float b3 = t * t * t;
                Curve.points2.Add(new Vector2(
                    b0 * anchor1.x + b1 * control1.x + b2 * control2.x + b3 * anchor2.x,
                    b0 * anchor1.y + b1 * control1.y + b2 * control2.y + b3 * anchor2.y));
            }
        }
        Curve.Draw();
    }
}
