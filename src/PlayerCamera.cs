using Cinemachine;
using UnityEngine;

/// <summary>
/// Puts the player's virtual camera (CutsceneCameraManager.playerCam) on the player in exploration.
/// </summary>
public class PlayerCamera : Singleton<PlayerCamera>
{
    private void Start()
    {
        OnSceneLoaded();
    }

    /// <summary>
    /// Puts the follow camera on the player and moves it there at once, so it does not glide from
    /// the player's position before the load.
    /// </summary>
    public void OnSceneLoaded()
    {
        Player player = Player.Instance;
        CutsceneCameraManager cameras = CutsceneCameraManager.Instance;
        if (player == null || cameras == null)
        {
            return;
        }

        CinemachineVirtualCamera virtualCamera = cameras.playerCam;
        Transform target = player.transform;
        virtualCamera.Follow = target;
        virtualCamera.transform.position = new Vector3(target.position.x, target.position.y, virtualCamera.transform.position.z);
    }
}
