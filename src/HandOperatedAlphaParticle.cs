/*
 * Fades a group of child particle systems in and out by rewriting their start-color alpha. Start
 * caches each system's main module and hides the object. Appear sets alpha to 1 and shows the
 * object. Disappear has iTween tween a value from 1 to 0 over 0.5 seconds, calling OnUpdateAlpha
 * each step and OnCompleteAlpha at the end to hide the object again.
 */
using UnityEngine;

public class HandOperatedAlphaParticle : MonoBehaviour {

    private ParticleSystem[] _particleSystems;
    private ParticleSystem.MainModule[] _mainModule;

    private Color _alpha = new Color(255f, 255f, 255f, 0f);

	// Use this for initialization
	void Start () {
        _particleSystems = GetComponentsInChildren<ParticleSystem>();
        _mainModule = new ParticleSystem.MainModule[_particleSystems.Length];
        for (int i = 0; i < _mainModule.Length; i++)
        {
            _mainModule[i] = _particleSystems[i].main;
        }

        gameObject.SetActive(false);
	}

    /// <summary>
    /// Relies on Start having filled _mainModule first.
    /// </summary>
    public void Appear()
    {
        _alpha.a = 1f;
        for (int i = 0; i < _mainModule.Length; i++)
        {
            _mainModule[i].startColor = _alpha;
        }
        gameObject.SetActive(true);
    }

    public void Disappear()
    {
         iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.5f 
            , "onUpdate", "OnUpdateAlpha", "onComplete", "OnCompleteAlpha"));
    }

    /// <summary>
    /// Only the start color changes, so particles already emitted keep their color and the fade
    /// shows on newly emitted ones.
    /// </summary>
    private void OnUpdateAlpha(float value)
    {
        _alpha.a = value;
        for (int i = 0; i < _mainModule.Length; i++)
        {
            _mainModule[i].startColor = _alpha;
        }
    }

    private void OnCompleteAlpha()
    {
        gameObject.SetActive(false);
    }
}
