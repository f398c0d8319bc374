using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathfindingTests : GameTest
{
    private readonly Vector3 start = new Vector3(0.5f, 0.5f, 0f);
    private NPCPathfinderMover npc;

    public PathfindingTests()
    {
        MapWorld.Grid();
        EngineLoop.Deferred(() => (npc = Add<NPCPathfinderMover>("Npc")).transform.position = start);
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
