/*
 * Killer builder: it doubles the element scale, anchors the new config at the first drawn vertex,
 * and adds the built container to the level's full drawable list and its killer list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class KillerBuilder : AbstractDrawableBuilder {
    protected override float SizeCoefficient {
        get { return 2; }
    }

    protected override DrawableConfig AddToConfig(LevelConfig levelConfig, List<DrawableBlockElementConfig> drawableElementConfigs) {
        return levelConfig.AddNewKillerConfig(drawableElementConfigs, Vertices[0].x, Vertices[0].y);
    }

    protected override void AddToLevelData(DrawableElementContainer createdGameObject) {
        Level.AllDrawables.Add(createdGameObject);
        Level.Killers.Add(createdGameObject);
    }
}
