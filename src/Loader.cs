using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading takes two steps. The loading screen loads first, then its LoaderCallback runs the stored
/// action, which loads the target scene asynchronously.
/// </summary>
public static class Loader
{
    private static System.Action onLoaderCallback;

    public enum Scene 
    {
        MainMenu,
        TouchTest1,
        LoadScreen,
        WildWestTB2,
        SkateTB2,
        VikingTB2,
    }

    public static void Load(Scene sceneToLoad)
    {
        onLoaderCallback = () =>
        {
            // This object belongs to the loading scene, so it is destroyed when the target scene
            // replaces it.
            GameObject loadingGameObject = new GameObject("Loading Game Object");
            // this is a hacky way to get this to work. Loader cannot access coroutine startASync
            // however it can access this this, which has a reference to it.
            loadingGameObject.AddComponent<LoadingMonoBehavior>().StartCoroutine(LoadSceneAsync(sceneToLoad));
        };

        SceneManager.LoadScene(Scene.LoadScreen.ToString());
    }

    private class LoadingMonoBehavior : MonoBehaviour { }

    private static IEnumerator LoadSceneAsync(Scene sceneToLoad)
    {
        // Waiting one frame lets the loading screen render before the heavy load starts.
        yield return null;

        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneToLoad.ToString());

        while (!asyncOperation.isDone)
        {
            yield return null;
        }
    }

    public static void LoaderCallback()
    {
        if (onLoaderCallback != null)
        {
            // triggers the next scene to load
            onLoaderCallback();
            // Clearing the action stops a later visit to the loading screen from repeating the
            // load.
            onLoaderCallback = null;
        }
    }
}
