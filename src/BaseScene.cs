/*
 * Base for scene controllers. It holds the scene type and UI root, and switches scenes through
 * ExtSceneManager, loading additively when a loading scene is used.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class BaseScene : MonoBehaviour
{
	protected SCENE_TYPE _sceneType;

	public UIRoot_Base _uiRoot;

	public SCENE_TYPE GetSceneType()
	{
		return _sceneType;
	}

	public void ChangeScene(SCENE_TYPE sceneType, bool useLoadingScene = true)
	{
		// The enum name is passed as the scene name, so each SCENE_TYPE member must match a
		// scene's name.
		ExtSceneManager.Instance.GotoScene(sceneType.ToString(), useLoadingScene ? LoadSceneMode.Additive : LoadSceneMode.Single, useLoadingScene);
	}
}
