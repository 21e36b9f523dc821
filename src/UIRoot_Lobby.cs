/*
 * Lobby-scene UI root. After the base InitComponents in Awake, Start shows the lobby panel with
 * settings hidden. Buttons then open the settings or character popups, or go to the in-game scene
 * through the owning LobbyScene.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRoot_Lobby : UIRoot_Base
{
    /// <summary>
    /// The owner cast to LobbyScene, which is null if the owner is another type.
    /// </summary>
    public LobbyScene _SceneOwner { get { return _sceneOwner as LobbyScene; } }

    //UI popup
    public UI_Lobby _uiLobby;
    public UI_Settings _uiSettings;
	public UI_Character _uiCharacter;

    void Awake()
    {
		//일단 UIRoot_Base를 먼저 호출한다.
		InitComponents();
    }

	// Use this for initialization
	void Start () {
        ShowLobbyUI();

        RefreshUI();
	}
	
    public void RefreshUI()
    {

    }

    public void GotoInGameScene()
    {
        _SceneOwner.GotoInGameScene();
    }

    public void ShowLobbyUI()
    {
        _uiLobby.gameObject.SetActive(true);
        // Settings is hidden every time the lobby panel is shown.
        _uiSettings.gameObject.SetActive(false);

        _uiLobby.RefreshUI();
    }

    public void ShowSettingsUI()
    {
        _uiSettings.Open();
    }

	public void ShowCharacterUI()
	{
		_uiCharacter.Open();
	}
}
