/*
 * Base classes for one-instance components. SingletonNotDeleted keeps the first object across
 * scene loads and destroys duplicates, while Singleton points instance at whichever object awoke
 * last.
 */
using UnityEngine;

public class SingletonNotDeleted<T> : MonoBehaviourSample where T : MonoBehaviour
{
    public static T instance;

    protected override void Awake()
    {
        if (object.ReferenceEquals(instance, null))
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
            DestroyImmediate(gameObject);
    }
}

public class Singleton<T> : MonoBehaviourSample where T : MonoBehaviour
{
    public static T instance;

    protected override void Awake()
    {
        instance = this as T;
    }
}
