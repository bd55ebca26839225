/*
 * Navigates between levels with a camera and back and forward buttons.
 */
using UnityEngine;

public interface ILevelNavigator
{
    void Setup(Camera camera, PressableButton back, PressableButton forward);
    void ResetNavigation();
}
