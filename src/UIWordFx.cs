/*
 * Shows a word effect and removes it after a delay. SetData activates the object. With a
 * TweenScale, it waits the delay, plays the scale tween in reverse and destroys the object once
 * the reverse ends; without one, the object is simply destroyed after the delay.
 */
using System.Collections;
using UnityEngine;

public class UIWordFx : MonoBehaviour {

    private TweenScale m_TweenScale;
    private float m_fDestroyTime;
    
    void OnDestroy () {
        m_TweenScale = null;
    }

    void Awake () {
        m_TweenScale = gameObject.GetComponent<TweenScale>();
    }

    public void SetData(float fDestroyTime) {
        gameObject.SetActive(true);
        m_fDestroyTime = fDestroyTime;
        if (m_TweenScale != null) {
            StartCoroutine(EndWords());
        } else {
            Destroy(gameObject, m_fDestroyTime);
        }
    }
    
    IEnumerator EndWords() {
        yield return new WaitForSeconds(m_fDestroyTime);

        if (m_TweenScale == null) {
            yield return null;
        }

        m_TweenScale.PlayReverse();
        // Destruction waits one tween duration so the reverse play can finish.
        Destroy(gameObject, m_TweenScale.duration);
    }
}
