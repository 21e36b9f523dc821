// Stand-in for the Toast Gamebase SDK (NHN's sign-in, push and billing service).
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Toast.Gamebase.GamebaseCallback;
using Toast.Gamebase.GamebaseResponse;
using Toast.Gamebase.GamebaseResponse.Purchase;

namespace Toast.Gamebase
{
    public enum GamebaseNetworkType
    {
        TYPE_NOT = -1,
        TYPE_MOBILE = 0,
        TYPE_WIFI = 1
    }

    public class GamebaseError
    {
        public int code;
        public string message;

        public GamebaseError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public override string ToString()
        {
            return "{code: " + code + ", message: " + message + "}";
        }
    }

    public static class GamebaseUnitySDK
    {
        /// <summary>
        /// DeviceKey is the host's machine name, and UUID is a new random value each time the
        /// process starts.
        /// </summary>
        public static readonly string DeviceKey = System.Environment.MachineName;
        public static readonly string UUID = System.Guid.NewGuid().ToString();
    }

    public static class Gamebase
    {
        private static string _lastProvider = string.Empty;

        // Test hook: this many coming logins fail (each one counts down).
        public static int FailLogins;

        public static bool IsSuccess(GamebaseError error)
        {
            return error == null;
        }

        public static void Initialize(GamebaseDelegate<LaunchingInfo> callback)
        {
            // Answers at once with an empty LaunchingInfo and no error; nothing is fetched.
            callback(new LaunchingInfo(), null);
        }

        public static string GetLastLoggedInProvider()
        {
            return _lastProvider;
        }

        public static void Login(string providerName, GamebaseDelegate<AuthToken> callback)
        {
            GamebaseError error = TakeLoginFailure();
            if (error == null)
            {
                _lastProvider = providerName;
            }
            callback(error == null ? new AuthToken() : null, error);
        }

        public static void LoginForLastLoggedInProvider(GamebaseDelegate<AuthToken> callback)
        {
            if (string.IsNullOrEmpty(_lastProvider))
            {
                callback(null, new GamebaseError(3, "No last logged in provider."));
                return;
            }
            Login(_lastProvider, callback);
        }

        private static GamebaseError TakeLoginFailure()
        {
            if (FailLogins <= 0)
            {
                return null;
            }
            FailLogins--;
            return new GamebaseError(3009, "Login failed (test).");
        }

        public static void ResetForTests()
        {
            _lastProvider = string.Empty;
            FailLogins = 0;
            Network.TestOverride = null;
            Push.Reset();
            Purchase.Reset();
        }

        public static class Network
        {
            // Test hook: when set, GetNetworkType answers this instead of the machine's state.
            public static GamebaseNetworkType? TestOverride;

            public static GamebaseNetworkType GetNetworkType()
            {
                if (TestOverride.HasValue)
                {
                    return TestOverride.Value;
                }
                // The answer comes from this machine's first interface that is up and not
                // loopback. Wired Ethernet counts as TYPE_WIFI, because only the PPP and WWAN
                // kinds map to TYPE_MOBILE.
                NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                if (nic == null)
                {
                    return GamebaseNetworkType.TYPE_NOT;
                }
                bool mobile = nic.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || nic.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2
                    || nic.NetworkInterfaceType == NetworkInterfaceType.Ppp;
                return mobile ? GamebaseNetworkType.TYPE_MOBILE : GamebaseNetworkType.TYPE_WIFI;
            }
        }

        public static class Push
        {
            private static GamebaseResponse.Push.PushConfiguration _saved = new GamebaseResponse.Push.PushConfiguration();

            // Test hook: while true, RegisterPush and QueryPush fail.
            public static bool TestFail;

            public static void RegisterPush(GamebaseRequest.Push.PushConfiguration configuration, ErrorDelegate callback)
            {
                if (TestFail)
                {
                    callback(new GamebaseError(5101, "Push registration failed (test)."));
                    return;
                }
                // The setting is kept only in memory, and QueryPush returns this same object each
                // time, so a caller that edits it changes what later queries see.
                _saved = new GamebaseResponse.Push.PushConfiguration
                {
                    pushEnabled = configuration.pushEnabled,
                    adAgreement = configuration.adAgreement,
                    adAgreementNight = configuration.adAgreementNight
                };
                callback(null);
            }

            public static void QueryPush(GamebaseDelegate<GamebaseResponse.Push.PushConfiguration> callback)
            {
                if (TestFail)
                {
                    callback(null, new GamebaseError(5102, "Push query failed (test)."));
                    return;
                }
                callback(_saved, null);
            }

            internal static void Reset()
            {
                _saved = new GamebaseResponse.Push.PushConfiguration();
                TestFail = false;
            }
        }

        public static class Purchase
        {
            private static readonly List<PurchasableReceipt> _notConsumed = new List<PurchasableReceipt>();

            // Test hook: adds an unconsumed receipt, as if a purchase had been paid elsewhere.
            public static void AddUnconsumedReceipt(long itemSeq)
            {
                _notConsumed.Add(new PurchasableReceipt { itemSeq = itemSeq });
            }

            public static void RequestPurchase(long itemSeq, GamebaseDelegate<PurchasableReceipt> callback)
            {
                // Every purchase fails here with this error, and no store flow is opened.
                callback(null, new GamebaseError(4003, "Purchase not paid: no store here."));
            }

            public static void RequestItemListPurchasable(GamebaseDelegate<List<PurchasableItem>> callback)
            {
                callback(new List<PurchasableItem>(), null);
            }

            public static void RequestItemListOfNotConsumed(GamebaseDelegate<List<PurchasableReceipt>> callback)
            {
                // Callers get a copy of the list; nothing here consumes a receipt, so the same
                // receipts come back until ResetForTests.
                callback(new List<PurchasableReceipt>(_notConsumed), null);
            }

            internal static void Reset()
            {
                _notConsumed.Clear();
            }
        }
    }
}

namespace Toast.Gamebase.GamebaseCallback
{
    public delegate void GamebaseDelegate<T>(T data, GamebaseError error);
    public delegate void ErrorDelegate(GamebaseError error);
}

namespace Toast.Gamebase.GamebaseRequest.Push
{
    public class PushConfiguration
    {
        public bool pushEnabled;
        public bool adAgreement;
        public bool adAgreementNight;
    }
}

namespace Toast.Gamebase.GamebaseResponse
{
    public class LaunchingInfo
    {
    }

    public class AuthToken
    {
    }
}

namespace Toast.Gamebase.GamebaseResponse.Push
{
    public class PushConfiguration
    {
        public bool pushEnabled;
        public bool adAgreement;
        public bool adAgreementNight;
    }
}

namespace Toast.Gamebase.GamebaseResponse.Purchase
{
    public class PurchasableReceipt
    {
        public long itemSeq;
    }

    public class PurchasableItem
    {
    }
}
