using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks an NPC to a world position along an A* path over the scene's GridManager cells, at Speed
/// units per second. IsWait is true while idle and once arrived, false while walking.
/// </summary>
public class NPCPathfinderMover : Mover
{
    public float Speed = 2f;
    public bool IsWait = true;

    private const int StepCost = 10;

    private readonly List<Vector3> waypoints = new List<Vector3>();
    private int waypointIndex;

    /// <summary>
    /// Starts walking to position through the centres of the path's cells, ending exactly on
    /// position. With no path it stays and IsWait stays true.
    /// </summary>
    public void GoTo(Vector3 position)
    {
        waypoints.Clear();
        waypointIndex = 0;

        List<Node> path = FindPath(transform.position, position);
        if (path == null)
        {
            Debug.LogWarning(name + ": no path to " + position);
            Stop();
            return;
        }

        // The first node is the cell the NPC stands in, the last one the target's cell.
        GridManager grid = GetGrid();
        for (int i = 1; i < path.Count - 1; i++)
        {
            waypoints.Add(grid.CellToWorld(path[i].position));
        }
        waypoints.Add(position);

        IsWait = false;
    }

    /// <summary>
    /// The A* path of nodes from the start cell to the target cell, both included; null when the
    /// target cell is not walkable or cannot be reached. Steps go to the four side cells.
    /// </summary>
    private List<Node> FindPath(Vector3 startPosition, Vector3 targetPosition)
    {
        GridManager grid = GetGrid();
        Node target = grid.GetNode(targetPosition);
        if (!target.walkable)
        {
            return null;
        }

        // The start cell is used even if it is blocked, so an NPC on an odd cell can still leave it.
        Node start = grid.GetNode(startPosition);
        start.gCost = 0;
        start.hCost = Distance(start, target);

        Dictionary<(int, int), Node> nodes = new Dictionary<(int, int), Node>();
        nodes[Key(start)] = start;
        nodes[Key(target)] = target;

        List<Node> open = new List<Node> { start };
        HashSet<(int, int)> closed = new HashSet<(int, int)>();

        while (open.Count > 0)
        {
            Node current = open[0];
            for (int i = 1; i < open.Count; i++)
            {
                if (open[i].fCost < current.fCost || (open[i].fCost == current.fCost && open[i].hCost < current.hCost))
                {
                    current = open[i];
                }
            }

            if (Key(current) == Key(target))
            {
                return Retrace(current);
            }

            open.Remove(current);
            closed.Add(Key(current));

            foreach (Vector3Int cell in grid.GetNeighbourCells(current.position))
            {
                (int, int) key = (cell.x, cell.y);
                if (closed.Contains(key))
                {
                    continue;
                }

                if (!nodes.TryGetValue(key, out Node neighbour))
                {
                    neighbour = grid.GetNode(cell);
                    nodes[key] = neighbour;
                }
                if (!neighbour.walkable)
                {
                    continue;
                }

                int cost = current.gCost + StepCost;
                bool inOpen = open.Contains(neighbour);
                if (!inOpen || cost < neighbour.gCost)
                {
                    neighbour.gCost = cost;
                    neighbour.hCost = Distance(neighbour, target);
                    neighbour.parent = current;
                    if (!inOpen)
                    {
                        open.Add(neighbour);
                    }
                }
            }
        }
        return null;
    }

    private void Update()
    {
        if (IsWait)
        {
            return;
        }
        if (waypointIndex >= waypoints.Count)
        {
            Stop();
            return;
        }

        Vector3 current = transform.position;
        Vector2 target = waypoints[waypointIndex];
        Vector2 next = Vector2.MoveTowards(current, target, Speed * Time.deltaTime);

        transform.position = new Vector3(next.x, next.y, current.z);
        SetAnimation(next - (Vector2)current, 1f);

        if (Vector2.Distance(next, target) < 0.001f)
        {
            waypointIndex++;
            if (waypointIndex >= waypoints.Count)
            {
                Stop();
            }
        }
    }

    private void Stop()
    {
        IsWait = true;
        // Keeps the last facing, idle.
        SetAnimation(new Vector2(0f, 0f), 0f);
    }

    // The start node has no parent.
    private List<Node> Retrace(Node end)
    {
        List<Node> path = new List<Node>();
        for (Node node = end; node != null; node = node.parent)
        {
            path.Add(node);
        }
        path.Reverse();
        return path;
    }

    private static int Distance(Node a, Node b)
    {
        return (System.Math.Abs(a.position.x - b.position.x) + System.Math.Abs(a.position.y - b.position.y)) * StepCost;
    }

    private static (int, int) Key(Node node)
    {
        return (node.position.x, node.position.y);
    }

    // The scene's grid.
    private GridManager GetGrid()
    {
        return FindObjectOfType<SceneMapData>().gridManager;
    }
}
