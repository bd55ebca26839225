/*
 * Lets a level element be dragged by the pointer and reports taps through OnTapped. A trigger
 * BoxCollider2D is added at Start. When a drag begins, it stores the offset between the object and
 * the pointer's world point. On each drag frame it puts the object at the pointer plus that
 * offset, so the object does not jump under the finger. The static DraggedInstance holds the
 * element being dragged until the drag ends.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractableLevelElement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    // ReSharper disable once InconsistentNaming
    public static GameObject DraggedInstance;
    
    public event Action<InteractableLevelElement> OnTapped = delegate { }; 
    
    private bool _isDragging;
    private Vector3 _startPosition;
    private Vector3 _offsetToMouse;

    private float _zDistanceToCamera;

    private void Start() {
        var boxCollider = this.gameObject.AddComponent<BoxCollider2D>();
        boxCollider.isTrigger = true;
    }


    public void OnBeginDrag(PointerEventData eventData) {
        DraggedInstance = gameObject;
        _startPosition = transform.position;
        _zDistanceToCamera = Mathf.Abs(_startPosition.z - Camera.main.transform.position.z);
        _offsetToMouse = _startPosition - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y , _zDistanceToCamera));
    }

    public void OnDrag(PointerEventData eventData) {
        // A drag with more than one touch is ignored, and the object stays where it is.
        if (Input.touchCount > 1) {
            return;
        }
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceToCamera)) + _offsetToMouse;
    }

    public void OnEndDrag(PointerEventData eventData) {
        DraggedInstance = null;
        _offsetToMouse = Vector3.zero;
    }

    public void OnPointerDown(PointerEventData eventData) {
        OnTapped(this);
    }
}
