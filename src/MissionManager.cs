/*
 * Loads a scene asynchronously behind a loading canvas. Startup hides the canvas and marks the
 * manager started. activeScreen then runs a coroutine that shows the canvas, waits until the load
 * finishes and hides the canvas again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MissionManager : MonoBehaviour, IGameManager
{
    [SerializeField]
    private Canvas downloadScreen;

    public ManagerStatus status { get; private set; }

    public int curLevel { get; private set; }
    public int maxLevel { get; private set; }

    public void Startup()
    {
        downloadScreen.gameObject.SetActive(false);

        status = ManagerStatus.Started;
    }

    public void activeScreen(string name)
    {
        StartCoroutine(launchLevel(name));
        
    }

    IEnumerator launchLevel(string sceneName)
    {
        downloadScreen.gameObject.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        // Yields once per frame until the asynchronous load reports that it is done.
        while (!async.isDone)
        {
            yield return true;
        }
        if(async.isDone == true)
        {
            downloadScreen.gameObject.SetActive(false);
        }
    }
}
