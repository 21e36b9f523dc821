/*
 * Wraps Unity's Social API login so callers get a single success callback, whether the local user
 * is already signed in or must authenticate first.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AppleGameCenterManager : MonoSingleton<AppleGameCenterManager>
{
    public delegate void LoginDelegate(bool success);

    /// <summary>
    /// AppleGameCenter Login
    /// </summary>
    public void Login(LoginDelegate loginDelegate)
    {
        // When already authenticated, the delegate runs at once with true. Otherwise it runs later
        // from the Authenticate callback with its result. A null delegate is allowed in both
        // paths.
        if (Social.localUser.authenticated)
        {
            Debug.Log("Social.localUser.authenticated : " + Social.localUser.authenticated);
            Debug.Log("localUser ID : " + Social.localUser.id);

            if (loginDelegate != null)
            {
                loginDelegate.Invoke(true);
            }
        }
        else
        {
            Debug.Log("Authenticate() localUser ID : " + Social.localUser.id);
            Social.localUser.Authenticate((bool success) => 
            {
                Debug.Log("Authenticate Result : " + success);
                if (loginDelegate != null)
                {
                    loginDelegate.Invoke(success);
                }
            });
        }
    }
}
