using System;
using UnityEngine;

/// <summary>
/// The swinging player: its body is moved by physics, and its renderer is told the rope angle or the
/// free-fly velocity every frame. It rests until a level starts its physics.
/// </summary>
public class Avatar : MonoBehaviour
{
    public Rigidbody2D Body;
    public ZENTETRAStickmanAvatarRenderer AvatarRenderer;

    private Vector3 _initialPosition;

    public event Action OnAvatarHitObstacle = () => { };
    public event Action OnAvatarHitKiller = () => { };

    /// <summary>
    /// Keeps the spawn point for later resets and puts the avatar there at once.
    /// </summary>
    public void SetInitialPosition(Vector3 initialPosition)
    {
        _initialPosition = initialPosition;
        transform.position = initialPosition;
    }

    public void ResetToInitialPosition()
    {
        Body.velocity = Vector2.zero;
        Body.angularVelocity = 0;
        transform.position = _initialPosition;
    }

    public void ResetToInitialRotation()
    {
        Body.rotation = 0;
        AvatarRenderer.ResetInitialRotation();
    }

    public void StartPhysics()
    {
        Body.bodyType = RigidbodyType2D.Dynamic;
    }

    /// <summary>
    /// Stops the body where it is until StartPhysics lets it fall again.
    /// </summary>
    public void SetGameOver()
    {
        Body.velocity = Vector2.zero;
        Body.angularVelocity = 0;
        Body.bodyType = RigidbodyType2D.Kinematic;
        AvatarRenderer.SetGameOver();
    }

    public void SetRopeAngle(float angle)
    {
        AvatarRenderer.UpdateKinematic(angle, Body.velocity.x, Body.velocity.y);
    }

    public void SetFree()
    {
        AvatarRenderer.UpdateFreeFly(Body.velocity.x, Body.velocity.y);
    }

    public void SetInitialAngle(float angle)
    {
        AvatarRenderer.SetInitialAngleAndVelocityX(angle, Body.velocity.x);
    }

    public void ResetConnectionAngle()
    {
        AvatarRenderer.ResetInitialConnectionAngle();
    }

    public void AvatarHitObstacle()
    {
        OnAvatarHitObstacle();
    }

    public void KillByKillerElement()
    {
        OnAvatarHitKiller();
    }
}
