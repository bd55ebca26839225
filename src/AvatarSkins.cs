/*
 * Loads avatar animation data from Resources on first request and caches it per index: index 0
 * loads AvatarSkins/Avatar1, index 1 loads Avatar2.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarSkins : MonoBehaviour
{
	private readonly Dictionary<int, com.lorsaro.theme.AvatarAnimationData> _cache = new Dictionary<int, com.lorsaro.theme.AvatarAnimationData>();

	public com.lorsaro.theme.AvatarAnimationData Get(int index)
	{
		if (_cache.ContainsKey(index))
		{
			return _cache[index];
		}

		string path = "AvatarSkins/Avatar" + (index + 1);
		return _cache[index] = Resources.Load<com.lorsaro.theme.AvatarAnimationData>(path);
	}
}
