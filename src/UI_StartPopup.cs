/*
 * Tap-to-start overlay. Awake makes it active, and a tap hides it and starts the game, logging the
 * first-play event only if the overlay was still active.
 */
using UnityEngine;

public class UI_StartPopup : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(true);
    }

    public void OnClick_Drag()
    {
        
    }

    public void OnClick_Press()
    {

    }

    public void OnClick_Tap()
    {
        if (gameObject.activeSelf)
        {
            MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnGamePlay_NU_Play");
        }

        gameObject.SetActive(false);
        MonoSingleton<InGameManager>.Instance.PlayGame();
    }
}
