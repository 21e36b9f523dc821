/*
 * Switches scenes and tracks the BaseScene component of the active scene. GotoScene either loads
 * directly or stores the target name in PlayerPrefs under LoadScene and adds the loading scene on
 * top. The coroutine path fades the loading UI in, adds the target scene, unloads the scene
 * recorded by the last GotoScene call, waits, fades out and then unloads the loading scene.
 * CurrentBaseScene is refreshed after each load and is looked up on first read through
 * CurrentSceneType.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ExtSceneManager : MonoSingleton<ExtSceneManager>
{
    public Scene _previousScene;

    public Scene CurrentScene
    {
        get { return SceneManager.GetActiveScene(); }
    }

    public BaseScene CurrentBaseScene { get; private set; }

    public SCENE_TYPE CurrentSceneType
    {
        get
        {
            // On first read, fills the cache from the active scene's root objects.
            if (CurrentBaseScene == null)
            {
                CurrentBaseScene = GetCurrentBaseScene();
            }
            return CurrentBaseScene.GetSceneType();
        }

    }

    public void SetActiveScene(SCENE_TYPE sceneType)
    {
        // Looks the scene up by the enum member's name, so each SCENE_TYPE name must match a
        // loaded scene's name.
        SetActiveScene(SceneManager.GetSceneByName(sceneType.ToString()));
    }

    public void SetActiveScene(Scene scene)
    {
        SceneManager.SetActiveScene(scene);
    }

    // 씬 변경
    public void GotoScene(string sceneName, LoadSceneMode mode, bool useLoadingScene)
    {
        // Recorded before loading so that LoadSceneAsync knows which scene to unload.
        _previousScene = CurrentScene;

        if (useLoadingScene)
        {
            // The target name is left in PlayerPrefs under LoadScene; this method does not load
            // the target itself.
            PlayerPrefs.SetString("LoadScene", sceneName);
            SceneManager.LoadScene(SCENE_TYPE.LoadingScene.ToString(), LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadScene(sceneName, mode);
        }

        // SceneManager.LoadScene completes in the next frame, so this searches the scene that was
        // active when the call was made.
        CurrentBaseScene = GetCurrentBaseScene();
    }

    // 씬 비동기 변경 ( 로딩 )
    public IEnumerator GotoSceneAsyncWithLoading(string sceneName, UIRoot_Loading uiRoot, LOADING_STYLE loadingStyle = LOADING_STYLE.Default)
    {
        yield return new WaitForSeconds(0.1f);


        //"Change" to new scene loaded
        uiRoot.FadeIn(loadingStyle, () =>
        {
            // The load starts only after the fade-in has finished, from its callback.
            StartCoroutine(OnFinished_FadeIn(sceneName, uiRoot));
        });

    }

    IEnumerator OnFinished_FadeIn(string sceneName, UIRoot_Loading uiRoot)
    {
        yield return StartCoroutine(LoadSceneAsync(sceneName));
        // Half-second pause after loading, before the fade-out begins.
        yield return new WaitForSeconds(0.5f);
        uiRoot.FadeOut(OnFinished_FadeOut);
    }

    void OnFinished_FadeOut()
    {
        SceneManager.UnloadSceneAsync(SCENE_TYPE.LoadingScene.ToString());
    }

    IEnumerator LoadSceneAsync(string sceneName)
    {
        // Waits for the additive load before unloading the previous scene and searching the new one.
        yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        // A null or empty name means no valid scene was recorded, so the unload is skipped.
        if (string.IsNullOrEmpty(_previousScene.name) == false)
        {
            Debug.Log("UnLoadScene : " + _previousScene.name);
            yield return SceneManager.UnloadSceneAsync(_previousScene.name);
        }

        CurrentBaseScene = GetCurrentBaseScene();
    }

    // 현재 Scene 내에 있는 BaseScene Component검색
    BaseScene GetCurrentBaseScene()
    {
        BaseScene baseScene = null;

        // Returns the BaseScene of the first root object that has one, in hierarchy order, or null
        // when none does.
        GameObject[] rootObjs = CurrentScene.GetRootGameObjects();

        foreach (var rootObj in rootObjs)
        {
            BaseScene scene = rootObj.GetComponent<BaseScene>();
            if (scene != null)
            {
                baseScene = scene;
                break;
            }
        }

        return baseScene;
    }
}
