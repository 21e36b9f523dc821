/// <summary>
/// Lazily creates and caches one T, an AndroidJavaClass subtype with a parameterless constructor,
/// the first time Instance is read.
/// </summary>
public abstract class Singleton<T> where T : UnityEngine.AndroidJavaClass, new()
{
    protected Singleton()
    {
    }

    private static T _instance = null;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
