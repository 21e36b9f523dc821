/*
 * Gives each MonoSingleton<T> subclass one shared instance. Instance first searches the scene with
 * FindObjectOfType. Only if nothing is found does it create a GameObject named "@" plus the type
 * name, add T and call Init. Awake keeps the object alive across scene loads.
 */
using UnityEngine;

internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance = null;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
					string objectName = string.Format("@{0}", typeof(T).ToString());
                    _instance = new GameObject(objectName, typeof(T)).GetComponent<T>();

                    // Init runs only for instances created here, not for ones found in the scene.
                    _instance.Init();
                }
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void Init()
    {
    }

    private void OnApplicationQuit()
    {
        // Clears the cached reference on quit, so a later Instance read searches or creates again.
        _instance = null;

		Destroy (gameObject);
    }
}
