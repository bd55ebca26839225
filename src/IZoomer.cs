/*
 * Camera zoom driven by zoom-in and zoom-out buttons, with a reset.
 */
using UnityEngine;

public interface IZoomer
{
    void Setup(Camera camera, PressableButton zoomIn, PressableButton zoomOut);
    void ResetZoom();
}
