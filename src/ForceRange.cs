/*
 * Serializable min-max float pair whose constructor stores both values as given, without ordering
 * them.
 */
using UnityEngine;


[System.Serializable]
public class ForceRange
{
    public float _min;
    public float _max;

    public ForceRange(float min, float max)
    {
        this._min = min;
        this._max = max;
    }

}
