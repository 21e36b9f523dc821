/*
 * Endlessly rotates a row of Background tiles: Init spaces them evenly from _startPosX, and each
 * expected trigger moves the leftmost tile to the far right.
 */
using UnityEngine;

public class BackgroundLayer : MonoBehaviour
{
    public Background[] _backgrounds;
    int _currentIndex;
    public float _startPosX = 0f;
    public float _objectDistance = 0f;
    int _nextIndex = 2;

    public void Init()
    {
        _currentIndex = 0;
        _nextIndex = 2;

        Vector3 pos = Vector3.zero;
        float posX = _startPosX;
        for(int i = 0; i < _backgrounds.Length; i++)
        {
            pos.Set(posX, _backgrounds[i].transform.localPosition.y, _backgrounds[i].transform.localPosition.z);
            _backgrounds[i].transform.localPosition = pos;
            posX += _objectDistance;

            _backgrounds[i].Init(this, _objectDistance);
        }
    }

    public void TriggerEnter(int index)
    {
        if (_currentIndex == 4)
        {
            _currentIndex = 0;
        }

        // Example: after Init, reaching tile 2 moves tile 0 right and then expects 3; reaching 3
        // moves tile 1. Indices wrap at 4, and each tile's _index must match its array slot.
        if (_nextIndex == index)
        {
            _nextIndex++;
            if (_nextIndex == 4)
            {
                _nextIndex = 0;
            }

            _backgrounds[_currentIndex].OnMoveToRight();
            _currentIndex++;
        }
    }
}
