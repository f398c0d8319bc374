/*
 * Singleton component whose Awake only runs the base singleton setup.
 */
using UnityEngine;

public class GameSceneLoader : Singleton<GameSceneLoader>
{
    protected override void Awake()
    {
        base.Awake();
    }
}
