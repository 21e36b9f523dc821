/*
 * Controls the gameplay scene. Awake sets the scene type and initializes GameGlobal, and Start
 * logs a play event. Half a second later, it starts the game music unless it is already playing,
 * then starts InGameManager.
 */
using System.Collections;
using UnityEngine;

public class InGameScene : BaseScene
{
	public UIRoot_InGame _uiRoot_InGame
	{
		get
		{
			return (UIRoot_InGame)_uiRoot;
		}
	}

	private void Awake()
	{
		_sceneType = SCENE_TYPE.InGameScene;
		GameGlobal.Instance.Initialize();
	}

	private void Start()
	{
		StartCoroutine(DelayedStart());
		AnalyticsManager.Instance.CustomEvent("OnGamePlay_Play");
	}

	private IEnumerator DelayedStart()
	{
		yield return new WaitForSeconds(0.5f);
		if (!AudioController.IsPlaying("BGM_Game_1"))
		{
			AudioController.PlayMusic("BGM_Game_1", 1f);
		}
		InGameManager.Instance.StartManager();
	}

	public void GotoLobbyScene()
	{
		ChangeScene(SCENE_TYPE.LobbyScene);
	}
}
