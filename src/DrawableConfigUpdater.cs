/*
 * Writes the edited positions, lengths and rotations of placed drawables back into a LevelConfig.
 * For each of the level's terrain, obstacle, jumper and killer containers, it finds the config
 * with the same Id and copies the container's world position into it. It then matches each element
 * by Id and turns the element's sprite width back into a percentage length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrawableConfigUpdater : IConfigUpdater {
    private readonly Level _level;

    private const float FULL_BLOCK_WIDTH = 5.638f;
    
    public DrawableConfigUpdater(Level level) {
        _level = level;
    }
    
    public void UpdateConfig(LevelConfig levelConfig) {
        UpdateConfigs(_level.Terrains  , levelConfig.Terrain);
        UpdateConfigs(_level.Obstacles , levelConfig.Obstacle);
        UpdateConfigs(_level.Jumpers   , levelConfig.Jumper);
        UpdateConfigs(_level.Killers   , levelConfig.Killer);
    }

    private static void UpdateConfigs(List<DrawableElementContainer> drawableContainers, List<DrawableConfig> drawableConfigs) {
        foreach (var container in drawableContainers) {
            // A container with no matching config is logged and skipped, and no new config is
            // created for it.
            var drawableConfig = drawableConfigs.FirstOrDefault(x => container.Id == x.Id);
            if (drawableConfig == null) {
                Debug.LogError($"Id not found {container.Id}");
                continue;
            }
            var position = container.transform.position;
            drawableConfig.X = position.x;
            drawableConfig.Y = position.y;
            foreach (var element in container.Elements) {
                var drawableBlockElementConfig = drawableConfig.Elements.FirstOrDefault(x => x.Id == element.Id);
                if (drawableBlockElementConfig == null) {
                    Debug.LogError($"Cannot find element with id {element.Id}");
                    continue;
                }
                
                var size = element.GetComponent<SpriteRenderer>().size.x;

                // Percentage of a full block width, for example a sprite 5.638 wide gives 100 and
                // one 2.819 wide gives 50.
                drawableBlockElementConfig.Length = 100 * size / FULL_BLOCK_WIDTH ;
                // eulerAngles.z lies in 0..360, so an element built at -90 is saved as 270.
                drawableBlockElementConfig.Rotation = element.transform.rotation.eulerAngles.z;
            }
        }
    }
}
