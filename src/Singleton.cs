using UnityEngine;

/// <summary>
/// One shared object per type. Instance gives the registered object, else a live one found in the
/// scene, else null; it never creates one. Declares no other message than Awake, so subclasses
/// keep their own private Start, OnEnable, Update...
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T registered;

    public static T Instance
    {
        get
        {
            // == is Unity's check, so a destroyed object is not handed out.
            if (registered == null)
            {
                registered = FindObjectOfType<T>();
            }
            return registered;
        }
    }

    /// <summary>
    /// The first object registers; a second one neither replaces it nor is destroyed.
    /// </summary>
    protected virtual void Awake()
    {
        if (registered == null)
        {
            registered = this as T;
        }
    }
}
