/*
 * Starts loading build index 1 asynchronously as soon as this object starts, and the coroutine
 * checks once per frame until loading completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GoToMain : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Load_First_Level());
    }

    IEnumerator Load_First_Level()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
