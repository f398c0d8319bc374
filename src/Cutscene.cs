/*
 * Asset holding an ordered list of polymorphic cutscene step data, serialized by reference.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Cutscene/Cutscene")]
public class Cutscene : ScriptableObject
{
    [SerializeReference]
    public List<CutsceneStepData> steps = new List<CutsceneStepData>();
}
