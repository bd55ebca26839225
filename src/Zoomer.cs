/*
 * Changes the camera's orthographic size while a zoom button is held, using the same
 * press-and-release pattern as LevelNavigator. Zoom sets a direction, Update applies it every
 * frame, and ResetZoom returns the camera to the default size of 5.
 */
using UnityEngine;

public class Zoomer : MonoBehaviour, IZoomer
{
    private const float DEFAULT_ORTOGRAPHIC_SIZE = 5f;
    private const float MIN_ORTOGRAPHIC_SIZE = 1f;
    private Camera _camera;
    private bool _isZooming;
    private PressableButton _zoomOut;
    private PressableButton _zoomIn;
    private int _zoomDirection;

    public void Setup(Camera camera, PressableButton zoomIn, PressableButton zoomOut)
    {
        _camera = camera;
        _zoomIn = zoomIn;
        _zoomOut = zoomOut;
        _zoomIn.Register(() => { Zoom(true); }, StopZoom);
        _zoomOut.Register(() => { Zoom(false); }, StopZoom);
    }

    private void Update()
    {
        if (_zoomDirection == 1 || _zoomDirection == -1)
        {
            // Zooming in makes the size smaller, by 0.2 each frame, down to MIN_ORTOGRAPHIC_SIZE.
            _camera.orthographicSize = Mathf.Max(MIN_ORTOGRAPHIC_SIZE, _camera.orthographicSize - _zoomDirection * 0.2f);
        }
    }

    public void Zoom(bool isIn)
    {
        _zoomDirection = isIn ? 1 : -1;
    }

    public void ResetZoom()
    {
        // Stops any held zoom before restoring the size, so Update cannot change it again at once.
        _zoomDirection = 0;
       _camera.orthographicSize = DEFAULT_ORTOGRAPHIC_SIZE;
    }

    private void StopZoom()
    {
        _zoomDirection = 0;
    }
}
