/*
 * Controls the lobby scene. It sets the scene type, initializes GameGlobal and Google Play Games,
 * and logs a lobby event. One frame later it starts the game music if it is not already playing.
 */
using System.Collections;
using UnityEngine;

public class LobbyScene : BaseScene
{
	public UIRoot_Lobby _uiRoot_Title
	{
		get
		{
			return (UIRoot_Lobby)_uiRoot;
		}
	}

	private void Awake()
	{
		_sceneType = SCENE_TYPE.LobbyScene;
		GameGlobal.Instance.Initialize();
	}

	private void Start()
	{
		GooglePlayGamesManager.Instance.Initialize();
		StartCoroutine(DelayedStart());
		AnalyticsManager.Instance.CustomEvent("OnGamePlay_InLobby");
	}

	private IEnumerator DelayedStart()
	{
		// Waits a single frame before checking the music.
		yield return null;
		if (!AudioController.IsPlaying("BGM_Game_1"))
		{
			AudioController.PlayMusic("BGM_Game_1", 1f);
		}
	}

	public void GotoInGameScene()
	{
		ChangeScene(SCENE_TYPE.InGameScene);
	}
}
