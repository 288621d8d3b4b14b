using UnityEngine;

/// <summary>
/// Base for a component that the scene holds once. Instance is found in the scene the first time it
/// is asked for, and again once the known one is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
