/*
 * Inspector-tuned gameplay settings: a _color_Level1 color array, a game-over toggle, and speed
 * and distance with defaults 0.5 and 1.6.
 */
using UnityEngine;

public class InGameSetting : MonoBehaviour
{
    [Space(10)]
    [Header("[ LEVEL 1 COLOR ]")]
    public E_COLOR[] _color_Level1;

    [Header("[ GAME OVER ]")]
    public bool _isGameover = true;

    [Space(10)]
    [Header("[ SPEED ]")]
    public float _speed = 0.5f;

    [Space(10)]
    [Header("[ DISTANCE ]")]
    public float _distance = 1.6f;
}
