/*
 * Plays its assigned Cutscene asset through the CutsceneRunner singleton when StartCutscene is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneInvoker : MonoBehaviour
{
    [SerializeField] Cutscene _cutscene;

    public void StartCutscene()
    {
        Singleton<CutsceneRunner>.Instance.Play(_cutscene);
    }
}
