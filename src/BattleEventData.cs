/*
 * Base asset for battle effects; each subclass builds its IBattleEvent runtime object.
 */
using UnityEngine;

public abstract class BattleEventData : ScriptableObject
{
    public abstract IBattleEvent CreateRuntime();
}
