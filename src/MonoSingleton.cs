using UnityEngine;

/// <summary>
/// Gives a scene component a static Instance. The instance is looked up on first use and again
/// once the object it found has been destroyed.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null, so a destroyed instance is found anew.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
