using UnityEngine;

public class StaticAvatarRenderer : AvatarRenderer
{
	[SerializeField] private Sprite Rope;
	[SerializeField] private Sprite Fly;
	[SerializeField] private Vector3 Offset;

	private int _angularVelocityDirection;
	private float _angularVelocityMagnitute;
	private bool _firstTimeFree = true;

	void OnValidate ()
	{
		#if UNITY_EDITOR
		if(SpriteRenderer == null)
		{
			SpriteRenderer = GetComponent<SpriteRenderer>();
		}
		
		if(Body == null)
		{
			Body = GetComponent<Rigidbody2D>();
		}
		
		if(Rope == null)
		{
			Rope = UnityEditor.AssetDatabase.LoadAssetAtPath<Sprite>("Assets/Sprites/rope.png");
		}
		
		if(Fly == null)
		{
			Fly = UnityEditor.AssetDatabase.LoadAssetAtPath<Sprite>("Assets/Sprites/idlee.png");
		}
		#endif
	}

	public override Vector3 RopeOffset
	{
		get
		{
			return Offset;
		}
	}

	public override void UpdateKinematic (float currentAngle, float velocityX, float velocityY)
	{
		_angularVelocityDirection = 0;
		_firstTimeFree = false;
		SpriteRenderer.sprite = Rope;

		float angleCorrection = currentAngle - 180;
		SpriteRenderer.transform.eulerAngles = new Vector3(0, 0, angleCorrection);
		Body.angularVelocity = 0;
	}

	public override void UpdateFreeFly (float velocityX, float velocityY)
	{
		if(_firstTimeFree)
		{
			Body.rotation = 0;
			SpriteRenderer.transform.rotation = Quaternion.identity;
		}

		SpriteRenderer.sprite = Fly;

		if(_angularVelocityDirection != 0)
		{
			return;
		}

		_angularVelocityDirection = velocityX * velocityY > 0 ? 1 : -1;
		_angularVelocityMagnitute = Mathf.Abs(velocityX * velocityY);
		Body.angularVelocity = 10 * _angularVelocityDirection * _angularVelocityMagnitute;
	}
	
	public override void SetLevelFinished ()
	{
		_firstTimeFree = true;
		_angularVelocityDirection = 0;
		SpriteRenderer.sprite = Fly;
		Body.angularVelocity = 0;
		Body.rotation = 0;
		SpriteRenderer.transform.rotation = Quaternion.identity;

		Debug.Log ("SetLevelFinished");
	}

	public override void SetGameOver ()
	{
		_firstTimeFree = true;
		_angularVelocityDirection = 0;
		SpriteRenderer.sprite = Fly;
		Body.angularVelocity = 0;
	}
	
	public override void SetLevelStarted ()
	{
		_firstTimeFree = true;
	}
}
