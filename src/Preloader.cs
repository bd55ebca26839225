/*
 * Waits 0.1 seconds after Start and then begins loading the scene at build index 1 asynchronously,
 * without awaiting it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour
{
    [SerializeField] private LoadingView LoadingView;

    private void Start()
    {
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadSceneAsync(1);
    }
}
