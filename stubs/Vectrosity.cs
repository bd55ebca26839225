// Stand-in for the Vectrosity package: keeps lines and their points, draws no pixels.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum Visibility
    {
        Dynamic,
        Static,
        Always,
        None
    }

    public enum Brightness
    {
        Fog,
        None
    }

    public class VectorLine
    {
        public static List<VectorLine> Lines = new List<VectorLine>();

        public string name;
        public List<Vector2> points2;
        public List<Vector3> points3;
        public float lineWidth;
        public float textureScale;
        public Color color = Color.white;
        public Texture texture;
        public int drawCount;
        public GameObject drawTransformObject;

        public VectorLine(string name, List<Vector2> points, float width)
        {
            this.name = name;
            points2 = points;
            lineWidth = width;
            Lines.Add(this);
        }

        public VectorLine(string name, List<Vector3> points, float width)
        {
            this.name = name;
            points3 = points;
            lineWidth = width;
            Lines.Add(this);
        }

        public VectorLine(string name, List<Vector2> points, Texture texture, float width)
        {
            this.name = name;
            points2 = points;
            this.texture = texture;
            lineWidth = width;
            Lines.Add(this);
        }

        public void Draw()
        {
            drawCount++;
        }

        public static VectorLine SetLine(Color color, params Vector2[] points)
        {
            var line = new VectorLine("Line", new List<Vector2>(points), 1f);
            line.color = color;
            line.Draw();
            return line;
        }

        public static VectorLine SetLine(Color color, params Vector3[] points)
        {
            var line = new VectorLine("Line", new List<Vector3>(points), 1f);
            line.color = color;
            line.Draw();
            return line;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null)
            {
                return;
            }
            Lines.Remove(line);
            VectorManager.Objects.Remove(line);
            line = null;
        }

        public static List<Vector3> BytesToVector3List(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }
            if (bytes.Length % 12 != 0)
            {
                throw new ArgumentException("The byte array length must be a multiple of 12.", nameof(bytes));
            }
            var result = new List<Vector3>(bytes.Length / 12);
            for (int i = 0; i < bytes.Length; i += 12)
            {
                result.Add(new Vector3(ReadFloat(bytes, i), ReadFloat(bytes, i + 4), ReadFloat(bytes, i + 8)));
            }
            return result;
        }

        private static float ReadFloat(byte[] bytes, int offset)
        {
            int bits = bytes[offset] | (bytes[offset + 1] << 8) | (bytes[offset + 2] << 16) | (bytes[offset + 3] << 24);
            return BitConverter.Int32BitsToSingle(bits);
        }

        internal static void Reset()
        {
            Lines.Clear();
            VectorManager.Objects.Clear();
        }
    }

    public static class VectorManager
    {
        public static Dictionary<VectorLine, GameObject> Objects = new Dictionary<VectorLine, GameObject>();

        public static void ObjectSetup(GameObject go, VectorLine line, Visibility visibility, Brightness brightness)
        {
            // The visibility and brightness arguments are ignored and only the link between line
            // and object is stored; Vectrosity uses them to control when the line is drawn and its
            // fog brightness.
            Objects[line] = go;
            line.drawTransformObject = go;
        }
    }
}
