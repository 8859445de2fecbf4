using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;
    private static object lockItem = new object();
    public static T Instance
    {
        get
        {
            lock (lockItem)
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (FindObjectsOfType<T>().Length > 1)
                    {
                        Debug.LogError(typeof(T).Name + "的实例在当前场景不唯一");
                    }
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
    public void Awake()
    {
        // Kept from Awake on, so an instance whose object is later deactivated (the tutorial's,
        // after its jump button) is still the one returned, not a new empty one.
        instance = this as T;
        DontDestroyOnLoad(this);
    }

    public void OnDestroy()
    {
        instance = null;
    }
}
