/*
 * Starts the Facebook SDK once and logs app activation, either straight away when it is already
 * initialized or from the init callback.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoSingleton<FacebookManager>
{
    public void Initialize()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(this.InitCallback, null, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Custom.Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
}
