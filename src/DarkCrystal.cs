/*
 * Toggles a crystal between active and disabled and saves that flag as JSON. On each change it
 * swaps the sprite, material and light, and calls copy or remove on groups of TilemapCopiers. A
 * player toggle fades the light over one second and starts a black screen transition. The sprite
 * and tile changes are deferred into the callback given to SetEvent. Loading applies them at once,
 * with a zero-length light fade. The tile work reads IsActived, so the flag must be updated before
 * SetStateChanges runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class DarkCrystal : StateObject, ISaveStateObject
{

    [SerializeField]
    private SpriteRenderer SpriteRenderer;
    [SerializeField]
    private LightTransition lightAnim;
    [SerializeField]
    private Sprite activedSprite;
    [SerializeField]
    private Sprite disabledSprite;
    [SerializeField]
    private Material activedMaterial;
    [SerializeField]
    private Material disabledMaterial;
    [SerializeField]
    private LightTransition.LightState normalLight;
    [SerializeField]
    private LightTransition.LightState disabledLight;

    [SerializeField]
    private TilemapSwitcher[] onActiveTilemap;

    /// <summary>
    /// Starts false until it is loaded or toggled.
    /// </summary>
    private bool IsActived;

    public override void OnLoadState()
    {
        
        Data data = JsonUtility.FromJson<Data>(Singleton<SaveManager>.Instance.GetGameData().StateObjectsData.GetStateByID[id]);
        IsActived = data.IsActived;
        lightAnim.TransitionTo(IsActived ? normalLight : disabledLight, 0f);
        SetStateChanges();

    }

    public override string GetState()
    {

        return JsonUtility.ToJson(new Data(IsActived));

    }

    public void ChangeState()
    {

        IsActived = !IsActived;
        lightAnim.TransitionTo(IsActived ? normalLight : disabledLight, 1f);
        // The animation starts first, and the visual and tile swap is handed to TransitionImage as
        // a callback instead of being run here.
        Singleton<TransitionImage>.Instance.StartAnimation("BlackTransition");
        Singleton<TransitionImage>.Instance.SetEvent(() => {

            SetStateChanges();

        });

    }

    private void SetStateChanges()
    {

        SpriteRenderer.sprite = IsActived ? activedSprite : disabledSprite;
        SpriteRenderer.material = IsActived ? activedMaterial : disabledMaterial;
    
        // Both branches make the same call, because ActivateTilemap branches on IsActived itself.
        if (IsActived)
        {

            ActivateTilemap(onActiveTilemap);
            
        }
        else
        {

            ActivateTilemap(onActiveTilemap);
            
        }
    }

    private void ActivateTilemap(TilemapSwitcher[] tilemapTemplate)
    {

        foreach (TilemapSwitcher tilemapCopierGroup in tilemapTemplate)
        {

            // A Copy group copies while active and removes its copied tiles while disabled. A
            // Delete group copies then removes while active, and copies while disabled, so its
            // state is the reverse of a Copy group.
            if (IsActived)
            {

                if (tilemapCopierGroup.OnActiveState == TilemapSwitcher.TilemapCopierState.Copy)
                    tilemapCopierGroup.TilemapCopier.CopyTiles();
                
                else if (tilemapCopierGroup.OnActiveState == TilemapSwitcher.TilemapCopierState.Delete)
                {
                    tilemapCopierGroup.TilemapCopier.CopyTiles();
                    tilemapCopierGroup.TilemapCopier.RemoveCopiedTiles();
                }

            }
            else
            {

                if (tilemapCopierGroup.OnActiveState == TilemapSwitcher.TilemapCopierState.Copy)
                    tilemapCopierGroup.TilemapCopier.RemoveCopiedTiles();
                else if (tilemapCopierGroup.OnActiveState == TilemapSwitcher.TilemapCopierState.Delete)
                    tilemapCopierGroup.TilemapCopier.CopyTiles();

            }

        }
    
    }

    /// <summary>
    /// JSON shape written by GetState and read back by OnLoadState.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        public bool IsActived;
        public Data(bool IsActived)
        {

            this.IsActived = IsActived;

        }

    }

    [System.Serializable]
    public class TilemapSwitcher
    {

        /// <summary>
        /// Selects which of the two call patterns in ActivateTilemap a group follows when the
        /// crystal becomes active.
        /// </summary>
        public enum TilemapCopierState { Copy, Delete }

        public TilemapCopier TilemapCopier;
        public TilemapCopierState OnActiveState;

    }

}
