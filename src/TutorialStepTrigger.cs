/*
 * Completes its sub-step when an object tagged "Player" enters its 2D trigger.
 */
using UnityEngine;

public class TutorialStepTrigger : TutorialSubStep
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            FinishStep();
        }
    }
}
