using Cinemachine;
using UnityEngine;

public class CutsceneCameraManager : Singleton<CutsceneCameraManager>
{
    [Header("References")]
    public CinemachineVirtualCamera playerCam;
    public CinemachineVirtualCamera camA;
    public CinemachineVirtualCamera camB;

    private CinemachineVirtualCamera current;
    private CinemachineVirtualCamera next;

    /// <summary>
    /// camA and camB take turns as current and next, so each switch blends from one to the other.
    /// </summary>
    private void Start()
    {
        current = camA;
        next = camB;
    }
    /// <summary>
    /// Плавно переключает камеру на указанный target.
    /// </summary>
    public void SwitchTo(Transform target)
    {
        // 1. Подготовка следующей камеры
        next.Follow = target;
        next.LookAt = target;
        next.Priority = 20;

        // 2. Сбрасываем предыдущую
        current.Priority = 0;

        // 3. Меняем ссылки
        var tmp = next;
        next = current;
        current = tmp;
    }

    /// <summary>
    /// Возвращает камеру игрока, оставляя текущее состояние.
    /// </summary>
    public void ResetToPlayer()
    {
        // Просто убираем остальные приоритеты
        current.Priority = 0;
        next.Priority = 0;

        playerCam.Priority = 10;
    }
}
