/*
 * Controls the intro scene. After one second it moves to the lobby scene with a single-mode load
 * and no loading scene.
 */
using System.Collections;
using UnityEngine;

public class IntroScene : BaseScene
{
	public UIRoot_Intro _uiRoot_Intro
	{
		get
		{
			return (UIRoot_Intro)_uiRoot;
		}
	}

	private void Awake()
	{
		_sceneType = SCENE_TYPE.IntroScene;
		GameGlobal.Instance.Initialize();
	}

	private void Start()
	{
		StartCoroutine(DelayedStart());
	}

	private IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(1f);
		GotoTitleScene();
	}

	public void GotoTitleScene()
	{
		// The false argument makes BaseScene load the lobby in Single mode instead of going
		// through the loading scene.
		ChangeScene(SCENE_TYPE.LobbyScene, false);
	}
}
