/*
 * Serializable description of one level: its name, spawn and finish positions, a list of hooks,
 * and lists for four kinds of drawable pieces (terrain, obstacle, killer and jumper). Each AddNew
 * method appends a new entry to the matching list and returns it. The new entry's id is one more
 * than the id of the list's last entry, or 0 when the list is empty.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelConfig
{
	public int Id;
	public string Name;
	public float SpawnX;
	public float SpawnY;
	public float FinishLineX;
	public float FinishLineY;
	public List<HookConfig> Hooks;
	public List<DrawableConfig> Terrain;
	public List<DrawableConfig> Obstacle;
	public List<DrawableConfig> Killer;
	public List<DrawableConfig> Jumper;

	public HookConfig AddNewHookConfig (float x, float y)
	{
		// Uses the same id rule as CreateDrawableConfig.
		int id = Hooks.Count == 0 ? 0 : Hooks.Last().Id + 1;

		HookConfig config = new HookConfig()
		{
			Id = id,
			X = x,
			Y = y
		};

		Hooks.Add(config);

		return config;
	}

	public DrawableConfig AddNewTerrainConfig (List<DrawableBlockElementConfig> elements, float x, float y)
	{
		return CreateDrawableConfig (Terrain, elements, x, y);
	}

	public DrawableConfig AddNewObstacleConfig (List<DrawableBlockElementConfig> elements, float x, float y)
	{
		return CreateDrawableConfig (Obstacle, elements, x, y);
	}

	public DrawableConfig AddNewJumperConfig (List<DrawableBlockElementConfig> elements, float x, float y)
	{
		return CreateDrawableConfig (Jumper, elements, x, y);
	}

	public DrawableConfig AddNewKillerConfig (List<DrawableBlockElementConfig> elements, float x, float y)
	{
		return CreateDrawableConfig (Killer, elements, x, y);
	}

	private static DrawableConfig CreateDrawableConfig (List<DrawableConfig> targetList, List<DrawableBlockElementConfig> elements, float x, float y)
	{
		// The id follows the last entry, not the highest one: for ids 0, 5, 2 the new id is 3.
		int id = targetList.Count == 0 ? 0 : targetList.Last().Id + 1;

		DrawableConfig config = new DrawableConfig()
		{
			Id = id,
			X = x,
			Y = y
		};

		targetList.Add (config);
		// The caller's list is assigned by reference, so later changes to that list show up in the
		// config.
		config.Elements = elements;

		return config;
	}
}
