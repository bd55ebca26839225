/*
 * Writes each level hook's current world position into the hook config with the same Id. A hook
 * with no matching config is logged and skipped, and configs with no matching hook are left as
 * they are.
 */
using System.Linq;
using UnityEngine;

public class HookConfigUpdater : IConfigUpdater {
    private readonly Level _level;
    
    public HookConfigUpdater(Level level) {
        _level = level;
    }

    public void UpdateConfig(LevelConfig levelConfig) {
        var hooks = levelConfig.Hooks;
        for (var i = 0; i < _level.Hooks.Count; i++) {
            var levelHook = _level.Hooks[i];
            var position = _level.Hooks[i].transform.position;
            var hookConfig = hooks.FirstOrDefault(x => x.Id == levelHook.Id);
            if (hookConfig == null) {
                Debug.LogError($"Hook with id {levelHook.Id} not found ");
                continue;
            }
            hookConfig.X = position.x;
            hookConfig.Y = position.y;
        }
    }
}
