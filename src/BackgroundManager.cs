/*
 * Registers itself with InGameManager on Start and, on Init, resets every background layer it
 * holds.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public BackgroundLayer[] _backgroundLayer;

    void Start ()
    {
        InGameManager.Instance._backgroundManager = this;
	}

    public void Init()
    {
        for (int i = 0; i < _backgroundLayer.Length; i++)
        {
            _backgroundLayer[i].Init();
        }
    }
}
