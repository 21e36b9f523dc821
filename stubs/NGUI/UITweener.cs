// Stand-in for NGUI's UITweener, TweenPosition and TweenScale (the NGUI UI plugin for Unity).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public float duration = 1f;
    public Style style = Style.Once;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _factor;
    private float _direction = 1f;

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Add(new EventDelegate(callback));
    }

    public void PlayForward()
    {
        _direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        _direction = -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        _factor = _direction < 0f ? 1f : 0f;
        OnUpdate(_factor);
    }

    private void Update()
    {
        // This always uses unscaled time, like NGUI with ignoreTimeScale on, and has no delay or
        // animation curve, so the factor moves linearly over duration.
        _factor += _direction * (duration > 0f ? Time.unscaledDeltaTime / duration : 1f);
        bool finished = false;
        if (_factor > 1f || _factor < 0f)
        {
            if (style == Style.Loop)
            {
                _factor -= System.MathF.Floor(_factor);
            }
            else if (style == Style.PingPong)
            {
                _factor = _factor > 1f ? 2f - _factor : -_factor;
                _direction = -_direction;
            }
            else
            {
                _factor = Mathf.Clamp01(_factor);
                finished = true;
            }
        }
        OnUpdate(_factor);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
