/*
 * Lazy global access to one T. Instance first looks for a T in the scene, and if none exists it
 * creates a named GameObject with T that survives scene loads. After OnApplicationQuit runs on any
 * instance, Instance returns null, so late calls during shutdown create nothing.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();
    
    public static T Instance
    {
        get
        {
            // Once the application is quitting, Instance returns null instead of creating a new
            // object.
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    // When several T objects exist, the first one found is returned and none is
                    // created; _instance stays set, so later calls return it too.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    { 
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }
            
                return _instance;
            }
        }
    }
    
    private static bool applicationIsQuitting = false;
    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
