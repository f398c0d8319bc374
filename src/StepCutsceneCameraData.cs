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
            // ждём, пока blend РЕАЛЬНО активируется
            yield return new WaitUntil(() => brain.ActiveBlend != null);

            // возвращаем прежний blend
            brain.m_DefaultBlend = prevBlend;
        }
    }
}
