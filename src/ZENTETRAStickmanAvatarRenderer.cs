/*
 * Animates the stickman avatar with a coroutine that plays queued frame sequences from the active
 * skin, one frame per rendered frame. Update queues roll or air transitions when the vertical
 * velocity changes sign. UpdateKinematic sets a swing pose directly while hooked. UpdateFreeFly
 * queues a transition out of that pose when the swing ends. SetSkin must run first, because the
 * sequences and RopeOffset come from the active skin.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ZENTETRAStickmanAvatarRenderer : AvatarRenderer
{
	[SerializeField] private AvatarSkins Skins;

	private AnimationSequence RollSequence;
	private AnimationSequence AirSequence;
	private AnimationSequence RollToAirSequence;
	private AnimationSequence AirToRollSequence;
	private AnimationSequence Hang0Sequence;
	private AnimationSequence Hang0ToAirSequence;
	private AnimationSequence Hang0ToRollSequence;
	private AnimationSequence Hang1ToAirSequence;
	private AnimationSequence Hang1ToRollSequence;

	private readonly Queue<AnimationSequence> _animationSequences = new Queue<AnimationSequence>();
	/// <summary>
	/// Each flag records that the one-time setup for the hanging or flying state has run; entering
	/// one state clears the other.
	/// </summary>
	private bool _isHookAnimationSet;
	private bool _isFlyAnimationSet;
	private bool _isGameFinished;
	/// <summary>
	/// A value of -1 means this swing has not reversed yet; otherwise it holds the folded angle of
	/// the first reversal.
	/// </summary>
	private float _minAngle = -1;
	private float _previousAngle;
	private float _previousAngleDelta;

	private com.lorsaro.theme.AvatarAnimationData _activeSkin;
	private Coroutine _renderLoop;
	/// <summary>
	/// Compared by sign with the current vertical speed to detect when the avatar stops rising or
	/// stops falling.
	/// </summary>
	private float _previousVelocityY;
	private int _currentSequenceIndex;
	private AnimationSequence _active;
	/// <summary>
	/// True while the active sequence was dequeued with another behind it, so it must finish before
	/// the queue advances.
	/// </summary>
	private bool _isTransitionPlaying;

	/// <summary>
	/// While set, Render keeps running but neither starts queued sequences nor advances frames.
	/// </summary>
	public bool ForcePause { private get; set; }

	void Update()
	{
		if(_isHookAnimationSet)
		{
			return;
		}

		if(_isGameFinished)
		{
			return;
		}

		// Zeroing angular velocity every frame keeps a dynamic body upright in free flight.
		if(Body.bodyType == RigidbodyType2D.Dynamic)
		{
			Body.angularVelocity = 0;
		}

		float velocityY = Body.velocity.y;

		// A negative product means the sign flipped: going from 2.0 to -0.5 gives direction -1,
		// which queues the fall transition and then Roll. A zero on either side never counts as a
		// flip.
		if(_previousVelocityY * velocityY < 0)
		{
			int direction = Mathf.RoundToInt(velocityY / Mathf.Abs(velocityY));

			if(direction < 0)
			{
				_animationSequences.Enqueue(AirToRollSequence);
				_animationSequences.Enqueue(RollSequence);
			}
			else
			{
				_animationSequences.Enqueue(RollToAirSequence);
				_animationSequences.Enqueue(AirSequence);
			}
		}

		_previousVelocityY = velocityY;
	}

	public void SetSkin(int skinIndex)
	{
		_activeSkin = Skins.Get(skinIndex);
		// Sequences already in the queue keep the previous skin's frames.
		GenerateSequences();
		_currentSequenceIndex = 0;

		// The render coroutine is started only once, whether by this call or by SetLevelStarted.
		if(_renderLoop == null)
		{
			_renderLoop = StartCoroutine(Render());
		}

		_animationSequences.Enqueue(RollSequence);
	}

	public override Vector3 RopeOffset
	{
		get
		{
			return _activeSkin.Offset;
		}
	}

	public override void SetLevelStarted()
	{
		_isGameFinished = false;
		_isHookAnimationSet = false;
		_isFlyAnimationSet = false;

		if(_renderLoop == null)
		{
			_renderLoop = StartCoroutine(Render());
		}

		_animationSequences.Enqueue(RollSequence);
	}

	public override void SetLevelFinished()
	{
		// Update, UpdateKinematic and UpdateFreeFly then skip their work until SetLevelStarted,
		// while the single-frame Hang0Sequence loops as the resting pose.
		ResetMemberVariables();
		SpriteRenderer.transform.rotation = Quaternion.identity;
		_animationSequences.Enqueue(Hang0Sequence);
	}

	private void ResetMemberVariables()
	{
		_minAngle = -1;
		_isHookAnimationSet = false;
		_isFlyAnimationSet = false;
		_isGameFinished = true;
		_previousVelocityY = 0f;
	}

	public override void SetGameOver()
	{
		ResetMemberVariables();
		SpriteRenderer.transform.rotation = Quaternion.identity;
		_animationSequences.Enqueue(Hang0Sequence);
	}
	
	public override void UpdateKinematic(float currentAngle, float velocityX, float velocityY)
	{
		// Zeroed so the first free-fly Update after a swing detects no sign change.
		_previousVelocityY = 0;

		if(_isGameFinished)
		{
			return;
		}

		// Free fly stores -1, so the first frame of each swing seeds it and no direction change
		// is carried over from the last swing.
		if(_previousAngle < 0)
		{
			_previousAngle = currentAngle;
		}

		// The swing reverses when this frame's angle change has the opposite sign to the last one.
		bool isChangingSwingDirection = (currentAngle - _previousAngle) * _previousAngleDelta < 0;
		_previousAngleDelta = currentAngle - _previousAngle;
		_previousAngle = currentAngle;

		if(isChangingSwingDirection && _minAngle < 0)
		{
			// Only the first reversal of a swing is kept, folded below 180: a reversal at 210
			// stores 150.
			_minAngle = currentAngle < 180 ? currentAngle : 360 - currentAngle;
		}

		SpriteRenderer.sprite = FindSwingPose(currentAngle);
		// With _active cleared, Render advances no frames until something is queued.
		_active = null;

		float angleCorrection = currentAngle - 180;
		SpriteRenderer.transform.eulerAngles = new Vector3(0, 0, angleCorrection);

		if(_isHookAnimationSet)
		{
			return;
		}

		// Clearing the fly flag lets the next UpdateFreeFly queue its transition once.
		_isFlyAnimationSet = false;
		_isHookAnimationSet = true;
	}
	
	public override void UpdateFreeFly(float velocityX, float velocityY)
	{
		// Resetting _minAngle makes FindSwingPose return Hang0Sprite until the next swing
		// reverses.
		_minAngle = -1;
		_previousAngle = -1;

		if(_isGameFinished)
		{
			return;
		}

		float angleCorrection = 0;
		SpriteRenderer.transform.eulerAngles = new Vector3(0, 0, angleCorrection);

		if (_isFlyAnimationSet)
		{
			return;
		}

		_isFlyAnimationSet = true;
		_isHookAnimationSet = false;

		// Rising goes through an air transition into the Air loop, and falling goes through a roll
		// transition into Roll. Which transition is used depends on whether ActiveSprite is
		// currently Hang0Sprite.
		if (velocityY > 0)
		{
			AnimationSequence sequence = ActiveSprite == _activeSkin.Hang0Sprite ? Hang0ToAirSequence : Hang1ToAirSequence;
			ActiveSprite = sequence.Frames[0];
			_animationSequences.Enqueue(sequence);
			_animationSequences.Enqueue(AirSequence);
		}
		else
		{
			AnimationSequence sequence = ActiveSprite == _activeSkin.Hang0Sprite ? Hang0ToRollSequence : Hang1ToRollSequence;
			ActiveSprite = sequence.Frames[0];
			_animationSequences.Enqueue(sequence);
			_animationSequences.Enqueue(RollSequence);
		}
	}

	private Sprite FindSwingPose (float currentAngle)
	{
		if(_minAngle < 0)
		{
			return _activeSkin.Hang0Sprite;
		}

		// The swing spans from _minAngle to its mirror at 360 - _minAngle, and the pose switches
		// 65% of the way across: with _minAngle 150 the span is 60, so Hang1Sprite shows from 189
		// on.
		float angleDelta = Math.Abs(180 - _minAngle) * 2;
		return currentAngle < _minAngle + angleDelta * 65 / 100 ? _activeSkin.Hang0Sprite : _activeSkin.Hang1Sprite;
	}

	private IEnumerator Render ()
	{
		while(true)
		{
			if(!ForcePause)
			{
				// A newly queued sequence interrupts the current one at once, unless that one is a
				// transition still playing through to the sequence queued behind it.
				if(_animationSequences.Count > 0 && (_active == null || !_isTransitionPlaying))
				{
					_active = _animationSequences.Dequeue();
					_currentSequenceIndex = 0;
					_isTransitionPlaying = _animationSequences.Count > 0;
				}

				if(_active != null)
				{
					ActiveSprite = _active.Frames[_currentSequenceIndex];
					_currentSequenceIndex++;

					// A finished sequence loops from frame 0 unless another is queued, which then
					// takes over as a non-transition.
					if(_currentSequenceIndex >= _active.Frames.Count)
					{
						_currentSequenceIndex = 0;

						if(_animationSequences.Count > 0)
						{
							_active = _animationSequences.Dequeue();
							_isTransitionPlaying = false;
						}
					}
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Needs _activeSkin to be set; each call builds new sequence objects.
	/// </summary>
	private void GenerateSequences ()
	{
		GenerateRollSequence();
		GenerateAirSequence();
		GenerateRollToAirSequence();
		GenerateAirToRollSequence();
		GenerateHangSequences();
	}

	private void GenerateHangSequences()
	{
		Hang0Sequence = new AnimationSequence()
		{
			Frames = new List<Sprite>(){_activeSkin.Hang0Sprite}
		};

		Hang0ToAirSequence = new AnimationSequence()
		{
			Frames = _activeSkin.Hang0ToAir
		};

		Hang0ToRollSequence = new AnimationSequence()
		{
			Frames = _activeSkin.Hang0ToRoll
		};
		
		Hang1ToAirSequence = new AnimationSequence()
		{
			Frames = _activeSkin.Hang1ToAir
		};

		Hang1ToRollSequence = new AnimationSequence()
		{
			Frames = _activeSkin.Hang1ToRoll
		};
	}

	private void GenerateAirToRollSequence ()
	{
		AirToRollSequence = new AnimationSequence()
		{
			Frames = _activeSkin.AirToRoll
		};
	}

	private void GenerateRollToAirSequence ()
	{
		RollToAirSequence = new AnimationSequence()
		{
			Frames = _activeSkin.RollToAir
		};
	}

	private void GenerateAirSequence ()
	{
		AirSequence = new AnimationSequence ()
		{
			Frames = _activeSkin.Air
		};
	}

	private void GenerateRollSequence ()
	{
		RollSequence = new AnimationSequence ()
		{
			Frames = _activeSkin.Roll
		};
	}
}
