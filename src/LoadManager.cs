using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The load scene: after Consts.MIN_LOAD_TIME it loads the scene named in World.SceneName.
/// </summary>
public class LoadManager : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(Consts.MIN_LOAD_TIME);
        SceneManager.LoadSceneAsync(World.SceneName);
    }
}
