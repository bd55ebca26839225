/*
 * Pans the camera left or right while a back or forward PressableButton is held. Setup registers
 * press and release callbacks that set the direction, and Update moves the camera every frame by a
 * step that grows with the zoom-out level.
 */
using UnityEngine;

public class LevelNavigator : MonoBehaviour, ILevelNavigator
{
    private const float DEFAULT_ORTOGRAPHIC_SIZE = 5f;
    
    private int _moveDirection;
    private Camera _camera;
    private PressableButton _back;
    private PressableButton _forward;

    private void Update()
    {
        if (_moveDirection == 1 || _moveDirection == -1)
        {
            // The expression reduces to orthographicSize / 5, so size 10 doubles the step and 2.5
            // halves it. At size 10, each frame moves 0.2 units.
            var distanceMultiplier = (DEFAULT_ORTOGRAPHIC_SIZE + _camera.orthographicSize - DEFAULT_ORTOGRAPHIC_SIZE) / DEFAULT_ORTOGRAPHIC_SIZE;
            _camera.transform.localPosition += _moveDirection == 1 ? 0.1f * distanceMultiplier * Vector3.right : 0.1f * distanceMultiplier * Vector3.left;    
        }
    }

    public void Setup(Camera camera, PressableButton back, PressableButton forward)
    {
        _camera = camera;
        _back = back;
        _forward = forward;
        _back.Register(() => { StartMovement(false); }, StopMovement);
        _forward.Register(() => { StartMovement(true); }, StopMovement);
    }

    private void StartMovement(bool isForward)
    {
        _moveDirection = isForward ? 1 : -1;
    }

    private void StopMovement()
    {
        _moveDirection = 0;
    }

    public void ResetNavigation()
    {
        _moveDirection = 0;
        // Returns the camera to x and y of 0 and keeps its z.
        _camera.transform.localPosition = new Vector3(0, 0, _camera.transform.localPosition.z);
    }
}
