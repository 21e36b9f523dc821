/*
 * Resumes a scene switch by reading the target scene name from PlayerPrefs under "LoadScene" and
 * loading it asynchronously behind this scene's loading UI.
 */
using UnityEngine;

public class LoadingScene : BaseScene
{
	public UIRoot_Loading _uiRoot_Loading
	{
		get
		{
			return (UIRoot_Loading)_uiRoot;
		}
	}

	private void Start()
	{
		// If the key was never written, the game scene is loaded.
		string sceneName = PlayerPrefs.GetString("LoadScene", SCENE_TYPE.InGameScene.ToString());
		StartCoroutine(ExtSceneManager.Instance.GotoSceneAsyncWithLoading(sceneName, _uiRoot_Loading, LOADING_STYLE.CircleMask));
	}
}
