using Cinemachine;
using UnityEngine;

/// <summary>
/// The virtual camera that follows the player in exploration.
/// </summary>
public class PlayerCamera : Singleton<PlayerCamera>
{
    // Falls back to a virtual camera on this object, then to the cutscene manager's player camera.
    [SerializeField] private CinemachineVirtualCamera followCamera;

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
        CinemachineVirtualCamera virtualCamera = GetFollowCamera();
        if (player == null || virtualCamera == null)
        {
            return;
        }

        Transform target = player.transform;
        virtualCamera.Follow = target;

        Vector3 cameraPosition = virtualCamera.transform.position;
        virtualCamera.transform.position = new Vector3(target.position.x, target.position.y, cameraPosition.z);
    }

    private CinemachineVirtualCamera GetFollowCamera()
    {
        if (followCamera == null)
        {
            followCamera = GetComponent<CinemachineVirtualCamera>();
        }
        if (followCamera == null && CutsceneCameraManager.Instance != null)
        {
            return CutsceneCameraManager.Instance.playerCam;
        }
        return followCamera;
    }
}
