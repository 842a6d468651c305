/*
 * Gives a MonoBehaviour type one shared instance. The first read searches the scene and caches the
 * result. Later reads return the cached object until it is destroyed.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    
    public static T GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;

                if (instance == null)
                {
                    Debug.Log( "Nothing" + typeof(T).ToString());
                    return null;                                        
                }
            }
            return instance;
        }
    }
}
