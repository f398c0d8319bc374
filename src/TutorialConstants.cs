/*
 * Holds a serialized flag for the first battle tutorial; EndBattleTutorial1 sets it for any
 * non-null tutorial passed in, and nothing here clears it.
 */
using UnityEngine;

public class TutorialConstants : Singleton<TutorialConstants>
{
    [SerializeField] private bool battleTutrorial1End;
    public bool BattleTutrorial1End { get => battleTutrorial1End; }

    public void EndBattleTutorial1(FirstBattleTutorial Tutor)
    {
        if (Tutor != null)
        {
            battleTutrorial1End = true;
        }
    }
}
