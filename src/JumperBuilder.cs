/*
 * Jumper builder: the new config is anchored at the first drawn vertex, and the built container is
 * added to both the level's full drawable list and its jumper list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class JumperBuilder : AbstractDrawableBuilder {
    protected override DrawableConfig AddToConfig(LevelConfig levelConfig, List<DrawableBlockElementConfig> drawableElementConfigs) {
        return levelConfig.AddNewJumperConfig(drawableElementConfigs, Vertices[0].x, Vertices[0].y);
    }

    protected override void AddToLevelData(DrawableElementContainer createdGameObject) {
        Level.AllDrawables.Add(createdGameObject);
        Level.Jumpers.Add(createdGameObject);
    }
}
