using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;

public abstract class AbstractDrawableBuilder : MonoBehaviour, ITerrainBuildHelper, IPointerDownHandler
{
    [SerializeField]
    public Camera MainCamera;

    [SerializeField]
    public Level Level;

    [SerializeField]
    public GameObject DrawableNodePrefab;
    
    [SerializeField]
    public GameObject DrawableElementPrefab;
    
    [SerializeField]
    public Transform TargetParent;

    public event Action<SpriteRenderer, Vector2> OnVertexCreated = delegate { };

    protected readonly List<Vector2> Vertices = new List<Vector2>();

    private bool _shouldRender = true;
    
    private float[] SnapAngles = {
        0, 30, 45f, 60, 90, 120, 135, 150, 180, 210, 225, 240, 270, 300, 315, 330, 360
    };

    private const float TOTAL_WIDTH = 5.625f;
    
    private List<GameObject> _nodes = new List<GameObject>();

    public Sprite Sprite { private get; set; }

    protected virtual float SizeCoefficient {
        get { return 1; }
    }

    #region Editor Methods

    #if UNITY_EDITOR
    private void OnValidate() {
    }
    #endif
    #endregion

    public void SetActive(bool isActive) {
        gameObject.SetActive(isActive);
    }

    public bool IsSnapping {
        get; private set;
    }

    public bool ShouldRender {
        set { _shouldRender = value; }
    }

    public void OnPointerDown(PointerEventData eventData) {
        var worldPoint = MainCamera.ScreenToWorldPoint(eventData.position);

        var node = Instantiate(DrawableNodePrefab);
        _nodes.Add(node);

        if (IsSnapping && Vertices.Count > 0) {
            worldPoint = Snap(worldPoint);
        }

        Vertices.Add(worldPoint);
        OnVertexCreated(node.GetComponent<SpriteRenderer>(), worldPoint);
    }

    private Vector2 Snap(Vector2 worldPoint) {
        Vector2 direction = worldPoint - Vertices[Vertices.Count - 1];

        var angle = Vector2.SignedAngle(Vector2.right, direction);
        if (angle < 0) {
            angle += 360;
        }

        var snapAngle = 0f;
        for (var i = 0; i < SnapAngles.Length - 1; i++) {
            if (SnapAngles[i] < angle && SnapAngles[i + 1] >= angle) {
                snapAngle = Math.Abs(angle - SnapAngles[i]) > Math.Abs(SnapAngles[i + 1] - angle)
                    ? SnapAngles[i + 1]
                    : SnapAngles[i];
                break;
            }
        }

        return RotatePointAroundPivot(worldPoint, Vertices[Vertices.Count - 1], new Vector3(0, 0, snapAngle - angle));
    }
    
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
        return Quaternion.Euler(angles) * (point - pivot) + pivot;
    }

    public void Clear() {
        foreach (var node in _nodes) {
            Destroy(node);
        }

        _nodes.Clear();
        Vertices.Clear();
    }

    public void ToggleSnapping() {
        IsSnapping = !IsSnapping;
    }

    public void Undo() {
        if (_nodes.Count == 0) {
            return;
        }

        Destroy(_nodes[_nodes.Count - 1]);
        _nodes.RemoveAt(_nodes.Count - 1);
        Vertices.RemoveAt(Vertices.Count - 1);
    }

    public GameObject Build(LevelConfig levelConfig) {
        if (Vertices.Count == 0) {
            return null;
        }

        var drawableElementConfigs = new List<DrawableBlockElementConfig>();

        var id = 0;
        for (var i = 0; i < Vertices.Count - 1; i++) {
            var point = Vertices[i];
            var nextPoint = Vertices[i + 1];
            var vectorBetweenVertices = nextPoint - point;
            var angle = Vector2.SignedAngle(Vector2.right, vectorBetweenVertices);
            var drawableElementConfig = new DrawableBlockElementConfig {
                Id = id++,
                Length = 17.52f * vectorBetweenVertices.magnitude,
                Rotation = angle
            };

            drawableElementConfigs.Add(drawableElementConfig);
        }

        var drawableConfig = AddToConfig(levelConfig, drawableElementConfigs);
        var createdGameObject = CreateFromConfig(drawableConfig);
        AddToLevelData(createdGameObject);
        Clear();

        return createdGameObject.gameObject;
    }

    public DrawableElementContainer CreateFromConfig(DrawableConfig drawableConfig) {
        var start = Vector3.zero;
        var parentGo = new GameObject("Drawable");
        var drawableElementContainer = parentGo.AddComponent<DrawableElementContainer>();

        drawableElementContainer.Id = drawableConfig.Id;
        drawableElementContainer.transform.SetParent(TargetParent);
        drawableElementContainer.transform.SetPositionAndRotation(new Vector3(drawableConfig.X, drawableConfig.Y), Quaternion.identity);
       
        foreach (var drawableBlockElement in drawableConfig.Elements) {
            var go = Instantiate(DrawableElementPrefab);
            // ReSharper disable once PossibleNullReferenceException
            var sr = go.GetComponent<SpriteRenderer>();
            sr.enabled = _shouldRender;
            sr.sprite = Sprite;
            
            var drawableElement = go.GetComponent<DrawableElement>();
            drawableElement.Id = drawableBlockElement.Id;
            drawableElementContainer.AddBlock(drawableElement);
            
            go.transform.SetParent(parentGo.transform);
            
            ScaleBlockDown(go, drawableBlockElement.Length);
            
            go.transform.localScale = new Vector2(SizeCoefficient, SizeCoefficient);
            go.transform.SetPositionAndRotation(new Vector3(drawableConfig.X, drawableConfig.Y) + start, 
                                                Quaternion.Euler(0f, 0f, drawableBlockElement.Rotation));
            
            var totalWidth = TOTAL_WIDTH * drawableBlockElement.Length / 100;
            var widthX = totalWidth * Mathf.Cos(drawableBlockElement.Rotation * Mathf.PI / 180);
            var widthY = totalWidth * Mathf.Sin(drawableBlockElement.Rotation * Mathf.PI / 180);
            
            start += new Vector3(widthX, widthY, 0f);
        }

        if (this is TerrainBuilder && drawableConfig.Elements.Count > 0) {
            AddBlocker("left", Vector3.zero, drawableElementContainer.transform);
            AddBlocker("right", new Vector3(start.x, start.y), drawableElementContainer.transform);
        }
        
        return drawableElementContainer;
    }

    private void AddBlocker(string blockerName, Vector3 localPosition, Transform targetParent) {
        var blocker = new GameObject(blockerName);
        var boxCollider2D = blocker.AddComponent<BoxCollider2D>();
        boxCollider2D.size = new Vector2(.15f, 9.5f);
        boxCollider2D.offset = new Vector2(0, -5f);
        boxCollider2D.transform.SetParent(targetParent);
        boxCollider2D.transform.localPosition = localPosition;
    }

    private void ScaleBlockDown(GameObject block, float percent) {
        var spriteRenderer = block.GetComponent<SpriteRenderer>();
        spriteRenderer.size = new Vector2(spriteRenderer.size.x * percent / 100 / SizeCoefficient, spriteRenderer.size.y);

        var boxCollider = block.GetComponent<BoxCollider2D>();
        boxCollider.size = new Vector2(boxCollider.size.x * percent / 100 / SizeCoefficient, boxCollider.size.y);
        boxCollider.offset = new Vector2(boxCollider.offset.x * percent / 100 / SizeCoefficient, 0);
    }

    protected abstract DrawableConfig AddToConfig(LevelConfig levelConfig, List<DrawableBlockElementConfig> drawableElementConfigs);

    protected abstract void AddToLevelData(DrawableElementContainer createdGameObject);
}
