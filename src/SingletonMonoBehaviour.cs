/*
 * Generic base that gives each component type one shared instance. Instance finds one in the scene
 * on first use and logs an error when none exists, and Awake keeps the first registered and
 * removes later duplicates.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var type = typeof(T);

                T[] instances = FindObjectsByType<T>(FindObjectsSortMode.None);

                if (instances.Length > 0)
                    instance = instances[0];

                if (instance == null)
                    Debug.LogError(type + " をアタッチしている GameObject はありません");
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
            return true;
        }
        else if (Instance == this)
        {
            return true;
        }

        // Destroys only the duplicate component, leaving its GameObject in place.
        Destroy(this);
        return false;
    }
}
