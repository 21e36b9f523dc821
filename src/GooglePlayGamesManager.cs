/*
 * Sets up Google Play Games as the active Social platform and signs the local user in,
 * initializing lazily on the first login attempt.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;

public class GooglePlayGamesManager : MonoSingleton<GooglePlayGamesManager>
{
    public delegate void LoginDelegate(bool success);

    private bool _isInitialized = false;

    public void Initialize()
    {
        _isInitialized = true;

        // Invitation and match events are ignored; email, a server auth code and an ID token are
        // requested at sign-in.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .WithInvitationDelegate((invitation, shouldAutoAccept) => { })
            .WithMatchDelegate((match, shouldAutoLaunch) => { })
            .RequestEmail()
            .RequestServerAuthCode(false)
            .RequestIdToken()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void Login(LoginDelegate loginDelegate)
    {
        // An already signed-in user gets true immediately without re-authenticating; a null
        // delegate is allowed throughout.
        if (Social.localUser.authenticated)
        {
            if (loginDelegate != null)
                loginDelegate(true);

            return;
        }

        if (!this._isInitialized)
        {
            Initialize();
        }

        Social.localUser.Authenticate((bool success) =>
        {
            if (loginDelegate != null)
                loginDelegate(success);
        });
    }
}
