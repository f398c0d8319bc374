/*
 * Toggleable scene state that swaps tilemap contents. OnActivate flips the flag and, once the
 * black transition signals, applies each switcher and fires the UnityEvent. The flag is saved as
 * JSON by GetState and restored by OnLoadState, which reapplies the switchers only when the saved
 * state is active.
 */
using static DarkCrystal;
using System;
using UnityEngine;
using UnityEngine.Events;

public class TilemapTileChanger : StateObject
{
    [SerializeField] private TilemapSwitcher[] OnActivateTilemap;

    [SerializeField] private UnityEvent OnActivateEvent;
    private bool IsActived;

    [Serializable] public class Data
    {
        public bool IsActived;
        public Data(bool IsActived)
        {
            this.IsActived = IsActived;
        }
    }

    public override void OnLoadState()
	{
        // The saved state is looked up by this object's id in the game data.
        Data data = JsonUtility.FromJson<Data>(SaveManager.Instance.GetGameData().StateObjectsData.GetStateByID[id]);
        IsActived = data.IsActived;
        if (data.IsActived) 
        {
            ActivateTilemap(OnActivateTilemap);
        }
	}


	public override string GetState()
	{
		return JsonUtility.ToJson(new Data(IsActived));
	}

	public void OnActivate()
    {
        IsActived = !IsActived;
        TransitionImage.Instance.StartAnimation("BlackTransition");
        TransitionImage.Instance.SetEvent(() =>
        {
            ActivateTilemap(OnActivateTilemap);
            OnActivateEvent.Invoke();
        });

    }

    private void ActivateTilemap(TilemapSwitcher[] tilemapTemplate)
    {
        // In Copy mode the template is pasted while active and its footprint cleared while
        // inactive; Delete mode does the reverse. Clearing copies first so the copier knows which
        // cells to clear, then removes them, which leaves those cells empty whatever they held
        // before.
        foreach (var tilemapState in tilemapTemplate)
        {
            if (IsActived)
            {

                if (tilemapState.OnActiveState == TilemapSwitcher.TilemapCopierState.Copy)
                {
                    tilemapState.TilemapCopier.CopyTiles();
                }
                else if(tilemapState.OnActiveState == TilemapSwitcher.TilemapCopierState.Delete)
                {
                    tilemapState.TilemapCopier.CopyTiles();
                    tilemapState.TilemapCopier.RemoveCopiedTiles();
                }
            }
            else
            {
                if (tilemapState.OnActiveState == TilemapSwitcher.TilemapCopierState.Copy)
                {
                    tilemapState.TilemapCopier.CopyTiles();
                    tilemapState.TilemapCopier.RemoveCopiedTiles();
                }
                else if (tilemapState.OnActiveState == TilemapSwitcher.TilemapCopierState.Delete)
                {
                    tilemapState.TilemapCopier.CopyTiles();
                }
            }
        }
    }

}
