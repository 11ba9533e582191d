using UnityEngine;

/// <summary>
/// Self-creating script singleton: Instance finds the live T or creates a GameObject named after T
/// carrying it, kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (T)FindObjectOfType(typeof(T));
                if (mInstance == null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    mInstance = obj.AddComponent<T>();
                    DontDestroyOnLoad(obj);
                }
            }
            return mInstance;
        }
    }
}

/// <summary>
/// Plain-class singleton, created on first use.
/// </summary>
public class SingletonSystem<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
