using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Terrain builder: the new config is anchored at the first drawn vertex, and the built container
/// is added to the level's full drawable list and its terrain list. The base builder adds left and
/// right blocker colliders only for this type.
/// </summary>
public class TerrainBuilder : AbstractDrawableBuilder {
    protected override DrawableConfig AddToConfig(LevelConfig levelConfig, List<DrawableBlockElementConfig> drawableElementConfigs) {
        return levelConfig.AddNewTerrainConfig(drawableElementConfigs, Vertices[0].x, Vertices[0].y);
    }

    protected override void AddToLevelData(DrawableElementContainer createdGameObject) {
        Level.AllDrawables.Add(createdGameObject);
        Level.Terrains.Add(createdGameObject);
    }
}
