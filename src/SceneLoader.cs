/*
 * Starts loading the scene named "test" asynchronously as soon as this object awakes, replacing
 * the open scenes, and waits one frame at a time until it is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
    bool loadScene;


    private void Awake()
    {
        StartCoroutine(LoadNewScene());
    }

    private IEnumerator LoadNewScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("test");
        while (!async.isDone)
        {
            yield return null;
        }

    }

}
