/*
 * Exit confirmation. Yes quits the application and No destroys the popup, and both log and play
 * the button sound.
 */
using UnityEngine;

public class UI_ExitPopup : MonoBehaviour
{
    public void OnClick_Yes()
    {
        Custom.Debug.Log("OnClick_Yes");
        AudioController.Play("SFX_UI_Button_Common");

        Application.Quit();
    }

    public void OnClick_No()
    {
        Custom.Debug.Log("OnClick_No");
        AudioController.Play("SFX_UI_Button_Common");

        Destroy(gameObject);
    }
}
