/*
 * An asset grouping one theme's hook, block, background, progress bar and pause data. LevelEditor
 * passes one to Level.ApplyTheme, and UnityRunner hands a list of them to the gameplay mediator.
 */
using UnityEngine;

namespace com.lorsaro.theme
{
    public class VisualThemeData : ScriptableObject
    {
        public HookData Hooks;
        public LevelBlocksData LevelBlocks;
        public BackgroundData Background;
        public ProgressBarData ProgressBar;
        public PauseData PauseData;

        private void OnValidate()
        {
        }
    }
}
