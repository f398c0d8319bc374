/*
 * Abstract quest step base that can limit finishing to one scene, named by onSceneNameActivate,
 * when isSingleScene is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class QuestsStepsOnOneScene : QuestStep
{
    public bool isSingleScene;
    public string onSceneNameActivate;

    protected virtual void Start()
    {
    }

    /// <summary>
    /// True when isSingleScene is off, or when the active scene's name equals onSceneNameActivate.
    /// </summary>
    protected virtual bool CanFinish()
    {
        return !CheckScene();
    }
  
  


    protected override void SetQuestStepState(string state)
    {

    }
    public override void TrackMarker(bool track)
    {
        base.TrackMarker(track);

    }
    private bool CheckScene()
    {
        if (isSingleScene)
        {
            return SceneManager.GetActiveScene().name != onSceneNameActivate;
        }
        else
            return false;
    }
}
