/*
 * Wraps the Gamebase SDK for startup, login and push settings, and reports results through bool
 * callbacks. Initialize starts the SDK and, when a network is available, logs in with the google
 * provider. Failed logins route through OnFailed_Login, which retries only for the guest provider.
 * The provider and callback of the latest login are kept in fields so the failure handlers can
 * repeat or report it. Push registration and queries cache the three consent flags in public
 * fields for other code to read.
 */
using System;
using UnityEngine;
using Toast.Gamebase;
using Debug = Custom.Debug;

public class GamebaseManager : MonoSingleton<GamebaseManager>
{
    public bool _isInited = false;
    public bool _isLogined = false;

    public delegate void GamebaseInitializeCallback(bool success);
    public delegate void GamebaseLoginCallback(bool success);
    public delegate void RegisterPushCallback(bool success);
    public delegate void QueryPushCallback(bool success);

    #region ### 푸시 설정 관련 ###
    [HideInInspector] public bool _isPushEnabled = false;       // 푸시 수신 동의
    [HideInInspector] public bool _isADAgreement = false;       // 광고성 정보 수신 동의
    [HideInInspector] public bool _isADAgreementNight = false;  // (광고성) 야간수신 정보 수신 동의
    #endregion

    #region ### 다시 로그인 할 수 있도록 정보 저장 ###
    private string _providerType = string.Empty;
    private int _retryCount = 0;
    private GamebaseLoginCallback _loginCallback;
    #endregion


    /// <summary>
    /// Queried live from Gamebase on each read, not cached.
    /// </summary>
    public GamebaseNetworkType NetworkType
    {
        get { return Gamebase.Network.GetNetworkType(); }
    }

    void Start()
    {
        Debug.Log("Network Type : " + NetworkType);
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    #region ### 게임베이스 초기화 ###

    public void Initialize(GamebaseLoginCallback callback)
    {
        // Stored before initialization so the failure handlers reached from this flow can report
        // to it.
        _loginCallback = callback;

        Debug.Log("Initialization auto-run");
        Gamebase.Initialize((launchingInfo, error) =>
        {
            Debug.Log("Initialize : " + Gamebase.IsSuccess(error));
            Debug.Log("DeviceKey : " + GamebaseUnitySDK.DeviceKey);
            Debug.Log("UUID : " + GamebaseUnitySDK.UUID);

            if (Gamebase.IsSuccess(error))
            {
                /* 초기화 성공 */
                _isInited = true;

                // Without a network no login is attempted, and the callback is not invoked on this
                // path or when initialization fails.
                if(NetworkType != GamebaseNetworkType.TYPE_NOT)
                {
                    Login("google", callback);
                }
            }
            else
            {
                /* 초기화 실패 */
                _isInited = false;
            }
        });
    }
    #endregion

    #region ### 마지막 ### 로그인 공급자를 이용한 간편 로그인 ###
    private void AutoLoginForLastLoggedInProvider(GamebaseLoginCallback callback)
    {
        Debug.Log("AutoLoginForLastLoggedInProvider auto-run");
        // No previous provider means there is no session to restore, so it falls back to a fresh
        // google login when a network exists.
        if (string.IsNullOrEmpty(Gamebase.GetLastLoggedInProvider()))
        {
            _isLogined = false;
            if (NetworkType != GamebaseNetworkType.TYPE_NOT)
            {
                Login("google", callback);
            }
        }
        else
        {
            Gamebase.LoginForLastLoggedInProvider((authToken, error) =>
            {
                /* 간편 로그인 성공 */
                if (Gamebase.IsSuccess(error))
                {
                    Debug.Log("LoginForLastLoggedInProvider Success.");
                    _isLogined = true;
                    callback(Gamebase.IsSuccess(error));
                }
                /* 간편 로그인 실패 */
                else
                {
                    Debug.Log("LoginForLastLoggedInProvider failed. Error message : " + error.message);
                    OnFailed_AutoLogin();
                }
            });
        }
    }
    #endregion

    public string ProviderType
    {
        get { return _providerType; }
    }

    #region ### 파라미터에 입력된 { ID: google } 로 로그인 ###
    public void Login(string providerType, GamebaseLoginCallback callback)
    {
        _providerType = providerType;
        _loginCallback = callback;

        // An existing session short-circuits: the callback gets true at once without contacting
        // Gamebase.
        if (_isLogined == true)
        {
            callback(true);
            return;
        }

        Gamebase.Login(providerType, (authToken, error) =>
        {
            if (Gamebase.IsSuccess(error))
            {
                _isLogined = true;
                // Success passes true here. Failures do not call this callback directly; they go
                // through OnFailed_Login, which uses the stored _loginCallback.
                callback(Gamebase.IsSuccess(error));
            }
            else
            {
                Debug.Log("Login failed. Error message : " + error.message);
                OnFailed_Login();
            }
        });
    }

    private void OnFailed_Login()
    {
        _isLogined = false;

        Debug.Log("OnLoginFailed()", Color.red);
        // Only the guest provider is retried; any other provider reports failure immediately.
        if (_providerType != "guest")
        {
            _loginCallback(false);
        }
        else
        {
            // Starting from 0, each retry raises the count up to 4, and the next failure (4 > 3)
            // reports false, so a guest login is attempted up to five times.
            if (_retryCount > 3)
            {
                _loginCallback(false);
            }
            else
            {
                _retryCount++;
                Login(_providerType, _loginCallback);
            }
        }
    }

    private void OnFailed_AutoLogin()
    {
        Debug.Log("OnAutoLoginFailed()", Color.red);
        _isLogined = false;
        // A failed restore of the last session falls back to a normal google login with the stored
        // callback.
        Login("google", _loginCallback);
    }
    #endregion

    #region ### 푸시 등록 ###
    public void RegisterPush(bool isPushEnabled, bool isADAgreement, bool isADAgreementNight, RegisterPushCallback callback)
    {
        Gamebase.Push.RegisterPush(new Toast.Gamebase.GamebaseRequest.Push.PushConfiguration()
        {
            pushEnabled = isPushEnabled,
            adAgreement = isADAgreement,
            adAgreementNight = isADAgreementNight
        }, (error) =>
        {
            if (Gamebase.IsSuccess(error))
            {
                // Records that push registration has succeeded, then caches the flags that were
                // sent.
                PlayerPrefs.SetString(PlayerPrefsKey.PUSH_SETTING_KEY, "success");
                _isPushEnabled = isPushEnabled;
                _isADAgreement = isADAgreement;
                _isADAgreementNight = isADAgreementNight;
                callback(true);
            }
            else
            {
                Debug.Log("RegisterPush failed. Error message  " + error.message);
                callback(false);
            }
        });
    }
    #endregion

    #region ### 푸시 설정 조회 ###
    public void QueryPush(QueryPushCallback callback)
    {
        Gamebase.Push.QueryPush((pushAdvertisements, error) =>
        {
            if (Gamebase.IsSuccess(error))
            {
                Debug.Log("QueryPush succeeded.");
                // Overwrites the cached flags with the values Gamebase returns.
                _isPushEnabled = pushAdvertisements.pushEnabled;
                _isADAgreement = pushAdvertisements.adAgreement;
                _isADAgreementNight = pushAdvertisements.adAgreementNight;
                callback(true);
            }
            else
            {
                Debug.Log(String.Format("QueryPush failed. error is {0}", error));
                callback(false);
            }
        });
    }
    #endregion
}
