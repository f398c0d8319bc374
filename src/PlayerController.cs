using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the player on a grid of 1-unit cells. While free, an axis press sets MovePoint one cell on
/// and the player walks to it; one axis at a time, horizontal first. Input is read only in the Walk
/// state with no block held; a step already started is finished.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
    // The cell the player stands on or walks to; this is the position that is saved.
    public Transform MovePoint;
    [SerializeField] private float moveSpeed = 5f;

    private const float CellSize = 1f;

    private readonly HashSet<string> blocks = new HashSet<string>();
    private PlayerControllerState controllerState = PlayerControllerState.Walk;
    private Vector3 target;
    private bool moving;

    /// <summary>
    /// NONE while the player stands free; MOVING while walking to the next cell; BUSY while
    /// standing blocked or out of the Walk state (dialogue, cutscene, menu...).
    /// </summary>
    public PlayerStates State
    {
        get
        {
            if (moving)
                return PlayerStates.MOVING;
            if (controllerState != PlayerControllerState.Walk || blocks.Count > 0)
                return PlayerStates.BUSY;
            return PlayerStates.NONE;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Without a move point from the scene, one is made as a child of the player.
        if (MovePoint == null)
        {
            MovePoint = new GameObject("MovePoint").transform;
            MovePoint.parent = transform;
        }
        target = transform.position;
        MovePoint.position = target;
    }

    private void Update()
    {
        if (moving)
        {
            Walk();
        }

        if (!moving)
        {
            // A free player keeps the point on itself, so a teleport or a loaded position holds.
            target = transform.position;

            if (controllerState == PlayerControllerState.Walk && blocks.Count == 0)
            {
                ReadInput();
            }
        }

        // Set every frame, since a child move point is carried along by the walk.
        MovePoint.position = target;
    }

    private void ReadInput()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        Vector3 step;
        if (Mathf.Abs(horizontal) > 0.5f)
        {
            step = new Vector3(horizontal > 0f ? CellSize : -CellSize, 0f, 0f);
        }
        else if (Mathf.Abs(vertical) > 0.5f)
        {
            step = new Vector3(0f, vertical > 0f ? CellSize : -CellSize, 0f);
        }
        else
        {
            return;
        }

        target = transform.position + step;
        moving = true;
    }

    private void Walk()
    {
        Vector3 position = transform.position;
        float distance = Vector3.Distance(position, target);
        float stepLength = moveSpeed * Time.deltaTime;

        if (distance <= stepLength)
        {
            transform.position = target;
            moving = false;
        }
        else
        {
            transform.position = position + (target - position) * (stepLength / distance);
        }
    }

    /// <summary>
    /// Blocks are keyed ("Battle", "Dialogue", "Cutscene", "Tutorial"); input waits until all are removed.
    /// </summary>
    public void AddBlock(string key)
    {
        blocks.Add(key);
    }

    public void RemoveBlock(string key)
    {
        blocks.Remove(key);
    }

    public void SetState(PlayerControllerState state)
    {
        controllerState = state;
    }
}
