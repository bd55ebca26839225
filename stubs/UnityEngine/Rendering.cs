// Stand-in for what the scripts ask of Unity's renderer: SpriteRenderer keeps its sprite, colour and
// size and tells whether it is inside the main camera's view; Camera is an orthographic camera on a
// 750 x 1334 portrait screen. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        private Vector2? _size;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteDrawMode drawMode { get; set; }

        /// <summary>The sprite's own size until a size is set.</summary>
        public Vector2 size
        {
            get => _size ?? (sprite != null ? sprite.WorldSize : Vector2.zero);
            set => _size = value;
        }

        /// <summary>True while enabled, active and inside the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                var camera = Camera.main;
                if (!enabled || _destroyed || !gameObject.activeInHierarchy || !gameObject._inScene || camera == null)
                {
                    return false;
                }
                var scale = transform.lossyScale;
                var half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2;
                // The test uses a square whose half-side is the larger half-size, against the main
                // camera only; Unity's isVisible is true when any camera, the editor's scene view
                // included, renders it.
                var radius = Math.Max(half.x, half.y);
                var center = transform.position;
                var view = camera.ViewBounds();
                return new Bounds2D(center.x - radius, center.y - radius, center.x + radius, center.y + radius).Overlaps(view);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size; Unity reports the real window or device size.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    /// <summary>
    /// Camera.main below takes the first enabled camera without looking at tags, while Unity's
    /// needs the MainCamera tag.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera of the scene.</summary>
        public static Camera main => Engine.SceneObjects
            .Where(go => go.activeInHierarchy && !go._destroyed)
            .Select(go => go.GetComponent<Camera>())
            .FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            var height = 2 * orthographicSize;
            return new Vector3(
                center.x + (position.x / Screen.width - 0.5f) * height * aspect,
                center.y + (position.y / Screen.height - 0.5f) * height,
                center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var center = transform.position;
            var height = 2 * orthographicSize;
            return new Vector3(
                ((position.x - center.x) / (height * aspect) + 0.5f) * Screen.width,
                ((position.y - center.y) / height + 0.5f) * Screen.height,
                position.z - center.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        internal Bounds2D ViewBounds()
        {
            var center = transform.position;
            var halfHeight = orthographicSize;
            var halfWidth = orthographicSize * aspect;
            return new Bounds2D(center.x - halfWidth, center.y - halfHeight, center.x + halfWidth, center.y + halfHeight);
        }
    }
}
