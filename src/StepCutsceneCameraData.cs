using System.Collections;
using Cinemachine;
using UnityEngine;

[System.Serializable]
[CutsceneStep("CameraBind")]
public class StepBindCameraData : CutsceneStepData
{
    public string targetId;

    [Header("Blend override (optional)")]
    public bool overrideBlend = false;
    public float blendTime = 1f;
    public CinemachineBlendDefinition.Style blendStyle = CinemachineBlendDefinition.Style.EaseInOut;
}

public class StepBindCameraExecutor : CutsceneStepExecutor<StepBindCameraData>
{
    protected override IEnumerator ExecuteStep(StepBindCameraData data)
    {
        Transform target = SceneObjectRegistry.Get(data.targetId);
        if (target == null)
            yield break;

        CinemachineBrain brain =
            GameCamera.Instance.MainGameCamera.GetComponent<CinemachineBrain>();

        // prevBlend is only read when blendOverridden is true.
        CinemachineBlendDefinition prevBlend = default;
        bool blendOverridden = false;

        // Подменяем blend СРАЗУ
        if (data.overrideBlend && brain != null)
        {
            prevBlend = brain.m_DefaultBlend;
            blendOverridden = true;

            brain.m_DefaultBlend = new CinemachineBlendDefinition(
                data.blendStyle,
                data.blendTime
            );
        }

        // Переключаем камеру (блендинг начинается тут)
        CutsceneCameraManager.Instance.SwitchTo(target);

        if (blendOverridden && brain != null)
        {
            // One frame: the brain takes the new camera and starts its blend with the override (a
            // cut, a zero time or an already live camera starts none, so waiting for one could hang)
            yield return null;

            // возвращаем прежний blend
            brain.m_DefaultBlend = prevBlend;
        }
    }
}
