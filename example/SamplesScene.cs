// The Vectrosity samples' scene: Line, ReallyBasicLine, UniformTexturedLine, Simple3D2 with a cube's
// points, and the Draw Curve demo with its four draggable control points.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;
using static Host;

/// <summary>
/// Build must run before Drag or State is used, since both read the static Curve that Build
/// assigns.
/// </summary>
public static class SamplesScene
{
    public static DrawCurve Curve;

    public static void Build()
    {
        var camera = Add<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Line>("Line");
        Add<ReallyBasicLine>("ReallyBasicLine");
        var textured = Add<UniformTexturedLine>("UniformTexturedLine");
        textured.lineTexture = Blank("line-texture").texture;
        Add<Simple3D2>("Cube").vectorCube = new TextAsset(CubeBytes());

        Curve = Add<DrawCurve>("DrawCurve");
        DrawCurve.cam = camera;
        // The four points are in screen pixels. Drag matches each control object to one of them
        // through objectNumber, which is the point's index here.
        Curve.ControlPoints = new List<Vector2> { new Vector2(100, 300), new Vector2(200, 900), new Vector2(650, 300), new Vector2(550, 900) };
        Curve.Setup();
        for (var i = 0; i < 4; i++)
        {
            var control = Add<CurvePointControl>("ControlPoint" + i);
            control.objectNumber = i;
            // Each control sits at its point's viewport position, that is, the pixel point divided
            // by the screen size; for example (100, 300) becomes (100 / width, 300 / height).
            control.transform.position = camera.ScreenToViewportPoint(Curve.ControlPoints[i]);
        }

        // Each line reports its point count from points2 when that list is set, and from points3
        // otherwise.
        State = () => "state scene=samples lines=" + VectorLine.Lines.Count
            + " " + string.Join(" ", VectorLine.Lines.Select(l => l.name + ":" + (l.points2?.Count ?? l.points3.Count)))
            + " curve-start=" + F(Curve.Curve.points2.First()) + " curve-end=" + F(Curve.Curve.points2.Last())
            + " controls=" + string.Join(",", Curve.ControlPoints.Select(p => F(p)));
    }

    /// <summary>Drags the control point nearest to the screen point to another screen point.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        var controls = Engine.FindAll<CurvePointControl>();
        // OrderBy is stable, so when two points are equally near, the control found first wins.
        var control = controls.OrderBy(c => Vector2.Distance(Curve.ControlPoints[c.objectNumber], from)).First();
        Input.mousePosition = to;
        Engine.SendMessage(control.gameObject, "OnMouseDrag");
    }

    /// <summary>The 12 edges of a unit cube as point pairs, floats in bytes as Vectrosity stores them.</summary>
    private static byte[] CubeBytes()
    {
        // Corner i takes x, y and z from its bits 0, 1 and 2 and is then centred on the origin; i
        // = 5 (binary 101) gives (0.5, -0.5, 0.5).
        var corners = Enumerable.Range(0, 8).Select(i => new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1) - new Vector3(0.5f, 0.5f, 0.5f)).ToList();
        var bytes = new List<byte>();
        for (var a = 0; a < 8; a++)
        {
            for (var b = a + 1; b < 8; b++)
            {
                // Face diagonals (about 1.41) and body diagonals (about 1.73) are skipped, which
                // leaves the 12 edges of length 1; the 1.01 limit leaves room for float error.
                if ((corners[a] - corners[b]).magnitude > 1.01f)
                {
                    continue;
                }
                foreach (var p in new[] { corners[a], corners[b] })
                {
                    // Each point adds 12 bytes (x, y and z as floats in the machine's byte order),
                    // so the array holds 12 edges × 2 points × 12 = 288 bytes.
                    bytes.AddRange(BitConverter.GetBytes(p.x).Concat(BitConverter.GetBytes(p.y)).Concat(BitConverter.GetBytes(p.z)));
                }
            }
        }
        return bytes.ToArray();
    }
}
