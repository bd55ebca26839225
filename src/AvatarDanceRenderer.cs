using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AvatarDanceRenderer : MonoBehaviour {
	[SerializeField] private SpriteRenderer SpriteRenderer;
	[SerializeField] private AvatarSkins AvatarSkins;

	private Coroutine _animationCoroutine;
	private int _currentIndex;
	private int _animationLength;
	private static System.Random _random;

	void OnValidate ()
	{
		#if UNITY_EDITOR
		if(SpriteRenderer == null)
		{
			SpriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
		}
		
		if(AvatarSkins == null)
		{
			AvatarSkins = transform.parent.parent.Find("GameContainer/Gameplay/Avatars").GetComponent<AvatarSkins>();
		}
		#endif
	}

	public void PlayRandomDanceAnimation()
	{
		if(_animationCoroutine != null)
		{
			StopCoroutine(_animationCoroutine);
			_animationCoroutine = null;
		}

		if(_random == null)
		{
			_random = new System.Random();
		}

		int avatarType = _random.Next (0, 18);
		int animationType = _random.Next (0, 3);
		int direction = _random.Next (0, 2);

		List<Sprite> sprites = null;

		SpriteRenderer.transform.localScale = new Vector3 (direction == 0 ? -1 : 1, 1, 1);

		com.lorsaro.theme.AvatarAnimationData avatar = AvatarSkins.Get(avatarType);

		switch (animationType)
		{
			case 0: sprites = avatar.Dance0; break;
			case 1: sprites = avatar.Dance1; break;
			case 2: sprites = avatar.Dance2; break;
		}

		_animationLength = sprites.Count;

		_animationCoroutine = StartCoroutine(PlayAnimation(sprites));
	}

	private IEnumerator PlayAnimation (List<Sprite> sprites)
	{
		_animationLength = sprites.Count;
		_currentIndex = 0;

		while (true)
		{
			yield return new WaitForSeconds (0.03f);

			if (_currentIndex >= _animationLength)
			{
				_currentIndex = 0;
			}

			SpriteRenderer.sprite = sprites [_currentIndex];
			_currentIndex++;
		}
	}
}
