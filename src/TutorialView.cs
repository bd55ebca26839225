/*
 * Shows the tutorial overlay for the first two level steps: StartLevelStep hides both, then
 * activates Level1 for step 0 or Level2 for step 1, and any other step leaves both hidden.
 */
using UnityEngine;

public class TutorialView : MonoBehaviour
{
    [SerializeField]
    private GameObject Level1;
    [SerializeField]
    private GameObject Level2;

    #region  Unity Methods

    private void OnValidate()
    {
    }

    #endregion

    #region  Public Methods

    public void StartLevelStep(int levelStep)
    {
        Hide();
        switch (levelStep)
        {

            case 0:
                Level1.gameObject.SetActive(true);
                break;
            case 1:
                Level2.gameObject.SetActive(true);
                break;
        }
    }

    public void Hide()
    {
        Level1.gameObject.SetActive(false);
        Level2.gameObject.SetActive(false);
    }

    #endregion
}
