using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class PathfindingTests : GameTest
{
    private readonly Vector3 start = new Vector3(0.5f, 0.5f, 0f);
    private NPCPathfinderMover npc;

    // Ground of 5 x 4 cells; objects wall off (2, 0) and (2, 1), and close (4, 3) in with (3, 3) and (4, 2).
    public PathfindingTests()
    {
        Tile tile = Asset<Tile>();
        EngineLoop.Deferred(() =>
        {
            Tilemap ground = Add<Tilemap>("Ground"), objects = Add<Tilemap>("Objects");
            for (int x = 0; x < 5; x++)
                for (int y = 0; y < 4; y++)
                    ground.SetTile(new Vector3Int(x, y, 0), tile);
            foreach (var (x, y) in new[] { (2, 0), (2, 1), (3, 3), (4, 2) })
                objects.SetTile(new Vector3Int(x, y, 0), tile);
            var data = Add<SceneMapData>("Map");
            data.groundTilemaps = new[] { ground.gameObject.AddComponent<TilemapData>() };
            data.objectsTilemaps = new[] { objects };
            data.gridManager = Add<GridManager>("Grid");
            npc = Add<NPCPathfinderMover>("Npc");
            npc.transform.position = start;
        });
    }

    [Fact]
    public void TheNpcWalksTheShortestPathAroundAWall()
    {
        Vector3 target = new Vector3(4.5f, 0.5f, 0f);
        List<Node> path = npc.FindPath(start, target);
        Assert.Equal(9, path.Count);
        Assert.Contains(path, n => n.position == new Vector3Int(2, 2, 0));

        npc.GoTo(target);
        Assert.False(npc.IsWait);
        Assert.True(EngineLoop.RunUntil(() => npc.IsWait, 300));
        Assert.True(Vector3.Distance(target, npc.transform.position) < 0.01f);
    }

    [Theory]
    [InlineData(2.5f, 0.5f)]
    [InlineData(4.5f, 3.5f)]
    public void ThereIsNoPathIntoAWallOrToAClosedInCell(float x, float y)
    {
        Vector3 target = new Vector3(x, y, 0f);
        Assert.Null(npc.FindPath(start, target));
        npc.GoTo(target);
        EngineLoop.RunFrames(10);
        Assert.True(npc.IsWait);
        Assert.Equal(start, npc.transform.position);
    }
}
