/*
 * Cutscene step that locks or unlocks the player. Lock adds a "Cutscene" block to ExporationUI and
 * to the PlayerController and puts the controller in Dialogue state. Otherwise both blocks are
 * removed under the same key and the state returns to Walk. The step finishes within the same
 * frame.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

[System.Serializable]
[CutsceneStep("Lock/UnlockPlayer")]
public class StepLockPlayerData : CutsceneStepData
{
    public bool Lock;
}

public class StepLockPlayerExecutor : CutsceneStepExecutor<StepLockPlayerData>
{
    protected override IEnumerator ExecuteStep(StepLockPlayerData data)
    {
        PlayerController controller = Object.FindObjectOfType<PlayerController>();

        if (data.Lock)
        {
            Singleton<ExporationUI>.Instance.AddBlock("Cutscene");

            controller.AddBlock("Cutscene");
            controller.SetState(PlayerControllerState.Dialogue);
        }
        else
        {
            Singleton<ExporationUI>.Instance.RemoveBlock("Cutscene");

            controller.RemoveBlock("Cutscene");
            controller.SetState(PlayerControllerState.Walk);
        }
        yield break;

    }
}
