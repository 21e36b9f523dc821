/*
 * Holds a PlayerObject reference and an empty public callback named OnJumpAnimationCneter.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    public PlayerObject _playerObject;

    public void OnJumpAnimationCneter()
    {
    }
}
