/*
 * Fade screen driven by an Animator. FadeIn and FadeOut store a callback and play the state named
 * after this object plus _FadeIn or _FadeOut. OnFinished_FadeIn and OnFinished_FadeOut run the
 * stored callback, and skip it when it is null.
 */
using UnityEngine;

public class UI_Loading : MonoBehaviour
{
    private Animator _animator = null;

    private System.Action _fadeInCallback;

    private System.Action _fadeOutCallback;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void FadeIn(System.Action callback)
    {
        gameObject.SetActive(true);
        _fadeInCallback = callback;
        if(_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
        _animator.enabled = true;
        _animator.Play(name + "_FadeIn");
    }

    public void OnFinished_FadeIn()
    {
        if(_fadeInCallback != null)
        {
            _fadeInCallback();
        }
    }

    public void FadeOut(System.Action callback)
    {
        _fadeOutCallback = callback;
        // Rebind resets the animator before the fade-out state plays. This relies on the animator
        // already having been set by Awake or FadeIn.
        _animator.Rebind();
        _animator.Play(name + "_FadeOut");
    }

    public void OnFinished_FadeOut()
    {
        if(_fadeOutCallback != null)
        {
            _fadeOutCallback();
        }
    }

}
