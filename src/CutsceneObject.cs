/*
 * Keeps this transform registered under its id in SceneObjectRegistry while the component is
 * enabled.
 */
using UnityEngine;

public class CutsceneObject : MonoBehaviour
{
    public string id;

    private void OnEnable()
    {
        SceneObjectRegistry.Register(this);
    }

    private void OnDisable()
    {
        SceneObjectRegistry.Unregister(this);
    }
}
