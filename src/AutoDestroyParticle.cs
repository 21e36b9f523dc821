/*
 * Destroys its GameObject once every child particle system should have finished. Start gathers the
 * ParticleSystems, SetDestroyTime takes the largest duration and the largest start-lifetime
 * multiplier, and a coroutine waits their sum before destroying.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyParticle : MonoBehaviour {

    private ParticleSystem[] _particleSystems;
    private float _destroyTime = 0;
    private float _startLifeTime = 0;

    void Start ()
    {
        _particleSystems = GetComponentsInChildren<ParticleSystem>();
        if (_particleSystems == null) {
            Destroy(gameObject);
            return;
        }

        SetDestroyTime();

        StartCoroutine(AutoDestroy());
    }

    private void SetDestroyTime()
    {
        for (int i = 0; i < _particleSystems.Length; i++)
        {
            // The two maxima are taken independently, so systems with (duration 2, lifetime 1) and
            // (duration 1, lifetime 3) wait 2 + 3 = 5 seconds.
            _destroyTime = (_destroyTime < _particleSystems[i].main.duration ? _particleSystems[i].main.duration : _destroyTime);
            _startLifeTime = (_startLifeTime < _particleSystems[i].main.startLifetimeMultiplier ? _particleSystems[i].main.startLifetimeMultiplier : _startLifeTime);
        }
    }

    private IEnumerator AutoDestroy()
    {
        yield return new WaitForSeconds(_destroyTime + _startLifeTime);

        Destroy(gameObject);
    }
}
