// Stand-in for the Ferr2D terrain tool: keeps the path and its outline, builds no mesh.
using System.Collections.Generic;
using UnityEngine;

namespace Ferr
{
    public enum PointType
    {
        Auto,
        Sharp,
        Smooth
    }

    public class Ferr2DT_Path
    {
        private readonly List<Vector2> _points = new List<Vector2>();

        public Ferr2DT_Path(params Vector2[] points)
        {
            if (points != null)
            {
                foreach (var point in points)
                {
                    _points.Add(point);
                }
            }
        }

        public int Count => _points.Count;

        public Vector2 this[int i]
        {
            get { return _points[i]; }
            set { _points[i] = value; }
        }

        public bool Closed { get; set; }

        public bool IsDirty { get; set; }

        public void SetDirty()
        {
            IsDirty = true;
        }

        public void Insert(int index, Vector2 point, PointType type)
        {
            _points.Insert(index, point);
        }
    }

    public class Ferr2DT_TerrainMaterial
    {
        public Material edgeMaterial;
        public Material fillMaterial;
    }

    public class Ferr2DT_PathTerrain : MonoBehaviour
    {
        public Ferr2DT_Path PathData;
        public Ferr2DT_TerrainMaterial TerrainMaterial;
        public List<Vector2> Outline = new List<Vector2>();

        public void AddPoint(Vector2 point, int atIndex, PointType type)
        {
            PathData.Insert(atIndex, point, type);
        }

        public void Build(bool fullBuild)
        {
            var outline = new List<Vector2>();
            for (int i = 0; i < PathData.Count; i++)
            {
                outline.Add(PathData[i]);
            }
            if (PathData.Closed && PathData.Count > 0)
            {
                outline.Add(PathData[0]);
            }
            Outline = outline;
            PathData.IsDirty = false;
        }
    }
}
