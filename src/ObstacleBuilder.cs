/*
 * Obstacle builder: the new config is anchored at the first drawn vertex, and the built container
 * is added to the level's full drawable list and its obstacle list.
 */
using System.Collections.Generic;

public class ObstacleBuilder : AbstractDrawableBuilder {
    protected override DrawableConfig AddToConfig(LevelConfig levelConfig, List<DrawableBlockElementConfig> drawableElementConfigs) {
        return levelConfig.AddNewObstacleConfig(drawableElementConfigs, Vertices[0].x, Vertices[0].y);
    }

    protected override void AddToLevelData(DrawableElementContainer createdGameObject) {
        Level.AllDrawables.Add(createdGameObject);
        Level.Obstacles.Add(createdGameObject);
    }
}
