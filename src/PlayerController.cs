/*
 * Registers itself with InGameManager on Start. While the game state is PLAYING, each mouse press
 * on its collider toggles the player's color.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public PlayerObject _playerObject;
    InGameManager GM;

    void Start()
    {
        GM = InGameManager.Instance;
        GM._playerController = this;
    }

    public void Init()
    {

    }

    private void OnMouseDown()
    {
        if (GM._inGameState != INGAME_STATE.PLAYING)
            return;

        _playerObject.ChangeColor();
    }
}
