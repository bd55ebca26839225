/*
 * Toggles a pause panel and stops 2D physics stepping while it is open; closing always hides the
 * panel and resumes physics.
 */
using UnityEngine;

public class PauseView : MonoBehaviour
{
    [SerializeField]
    private GameObject PausePanel;

    public void HandlePauseClicked()
    {
        PausePanel.gameObject.SetActive(!PausePanel.gameObject.activeSelf);
        // Physics state is derived from the panel after toggling, so the two stay in step.
        Physics2D.autoSimulation = !PausePanel.gameObject.activeSelf;
    }

    public void HandleCloseClicked()
    {
        ClosePauseView();
    }

    public void ClosePauseView()
    {
        PausePanel.gameObject.SetActive(false);
        Physics2D.autoSimulation = true;
    }
}
