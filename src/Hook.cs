using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Hook : MonoBehaviour
{
    [SerializeField] private SpringJoint2D Joint;
    [SerializeField] private CircleCollider2D Collider;
    [SerializeField] private Sprite Inactive;
    [SerializeField] private Sprite Active;
    [SerializeField] private Sprite Ready;
    [SerializeField] private SpriteRenderer Glow;

    private readonly Vector3 _glowScale = new Vector3(1.2f, 1.2f, 1.2f);
    private SpriteRenderer __renderer;
    private Tweener _glowTween;

    public int Id { get; set; }

    private SpriteRenderer _renderer
    {
        get
        {
            if (__renderer == null)
            {
                __renderer = GetComponent<SpriteRenderer>();
            }
            return __renderer;
        }
    }

void OnValidate ()
	{
		#if UNITY_EDITOR
		if(Joint == null)
		{
			Joint = GetComponent<SpringJoint2D>();
		}

        if(Collider == null)
        {
            Collider = GetComponent<CircleCollider2D>();
        }
        #endif
    }

    public void Attach(Rigidbody2D target)
    {
        Collider.enabled = true;

        ConnectBody (target);
        SetDistance (target);
        Joint.enabled = true;
    }

    public bool IsVisible
    {
	    get
	    {
		    return _renderer.isVisible;
	    }
    }

    private void ConnectBody(Rigidbody2D target)
    {
        Joint.connectedBody = target;
    }

    private void SetDistance(Rigidbody2D target)
    {
        Joint.distance = (Joint.transform.position - target.transform.position).magnitude;
    }

    public void Release()
    {
        if (Collider)
        {
            Collider.enabled = false;
        }

        if (Joint)
        {
            Joint.connectedBody = null;
        }
    }
	
	public void BoostAvatar (float hookPullLength, float hookPullDuration)
	{
		StartCoroutine(ShortenDistenceOverTime(hookPullLength, hookPullDuration));
	}

	private IEnumerator ShortenDistenceOverTime (float pullLength, float duration)
	{
		yield return null;

		float startTime = Time.time;
		float endTime = startTime + duration;
		float initialDistance = Joint.distance;
		float finalDistance = Joint.distance - pullLength;

		if(finalDistance < 0.5f)
		{
			finalDistance = 0.5f;
		}

		float delta = Joint.distance - finalDistance;

		while(Time.time < endTime)
		{
			yield return new WaitForEndOfFrame();

			if(Joint.connectedBody == null)
			{
				break;
			}

			float current = delta * (1f - (endTime - Time.time) / duration);
			Joint.distance = initialDistance - current;
		}

		Joint.distance = finalDistance;
	}

    public void SetInactive()
    {
	    _renderer.sprite = Inactive;
		Glow.enabled = false;
    }
    
    public void SetReady()
    {
	    _renderer.sprite = Ready;
		StartGlow();
    }

    public void SetActive()
    {
	    _renderer.sprite = Active;
        StopGlow();
    }

	private void StartGlow ()
	{
		Glow.enabled = true;

		if(_glowTween != null)
		{
			return;
		}

		_glowTween = Glow.transform.DOScale(_glowScale, 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	private void StopGlow ()
	{
		Glow.enabled = false;

		if(_glowTween != null)
		{
			_glowTween.Kill(false);
		}

		_glowTween = null;
	}

    public void Apply(com.lorsaro.theme.HookData hookData)
    {
        Active = hookData.Active;
        Ready = hookData.Ready;
        Inactive = hookData.InActive;
    }
}
