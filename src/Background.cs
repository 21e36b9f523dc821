/*
 * Background tile that reports the first Player trigger entry to its BackgroundLayer, then stays
 * silent until the layer moves it right and re-arms it.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public int _index;
    private BackgroundLayer _backgroundLayer;
    private float _distance;
    private bool _isTouch;

    public void Init(BackgroundLayer backLayer, float dist)
    {
        _backgroundLayer = backLayer;
        _isTouch = false;
        // Four spacings, so in a layer of four tiles a moved tile lands one step past the
        // rightmost.
        _distance = dist * 4f;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_isTouch == true)
            return;

        if (other.tag.Equals("Player"))
        {
            _isTouch = true;
            _backgroundLayer.TriggerEnter(_index);
        }
    }

    public void OnMoveToRight()
    {
        transform.localPosition = new Vector3(transform.localPosition.x + _distance, transform.localPosition.y, transform.localPosition.z);
        _isTouch = false;
    }
}
