using UnityEngine;

public class LoadingScene : BaseScene
{
	public UIRoot_Loading _uiRoot_Loading
	{
		get
		{
			return (UIRoot_Loading)(object)_uiRoot;
		}
	}

	private void Start()
	{
		string @string = PlayerPrefs.GetString("LoadScene", SCENE_TYPE.InGameScene.ToString());
		StartCoroutine(ExtSceneManager.Instance.GotoSceneAsyncWithLoading(@string, _uiRoot_Loading, LOADING_STYLE.CircleMask));
	}
}
