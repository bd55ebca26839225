using UnityEngine;

public abstract class AvatarRenderer : MonoBehaviour
{
    [SerializeField]
    protected Rigidbody2D Body;
    
    [SerializeField]
    protected SpriteRenderer SpriteRenderer;

    /// <summary>
    /// These two fields are set only by the public methods below; as protected fields they are left
    /// for subclasses to read.
    /// </summary>
    protected float _initialConnectionAngle;
    protected float _initialVelocityX;

    /// <summary>
    /// Zero unless a subclass overrides it.
    /// </summary>
    public virtual Vector3 RopeOffset => Vector3.zero;

    /// <summary>
    /// Subclasses supply both updates: the kinematic one also gets the current angle, the free-fly
    /// one only velocity.
    /// </summary>
    public abstract void UpdateKinematic(float currentAngle, float velocityX, float velocityY);
    public abstract void UpdateFreeFly(float velocityX, float velocityY);
    public abstract void SetLevelFinished();
    public abstract void SetGameOver();
    public abstract void SetLevelStarted();

    void OnValidate()
    {
    }

    public void ResetInitialConnectionAngle()
    {
        // -1 stands in for no stored angle until SetInitialAngleAndVelocityX writes a real one.
        _initialConnectionAngle = -1;
    }

    public void SetInitialAngleAndVelocityX(float angle, float velocityX)
    {
        _initialConnectionAngle = angle;
        _initialVelocityX = velocityX;
    }

    public void ResetInitialRotation()
    {
        // Sets the sprite transform's world rotation to identity.
        SpriteRenderer.transform.rotation = Quaternion.identity;
    }

    protected Sprite ActiveSprite
    {
        get => SpriteRenderer.sprite;
        set => SpriteRenderer.sprite = value;
    }
}
