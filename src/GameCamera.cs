/*
 * Singleton exposing the serialized gameplay Camera, whose CinemachineBrain the camera-bind step
 * reads.
 */
using UnityEngine;

public class GameCamera : Singleton<GameCamera>
{
    [SerializeField] private Camera _camera;

    public Camera MainGameCamera => _camera;
}
