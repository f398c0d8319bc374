/*
 * Tests the cutscene runner. It runs step data in order (player lock, camera bind and reset, NPC
 * move, rotate and teleport, animations, dialogue control, game events and waits), ignores a
 * cutscene started while another plays, gives the default camera blend back, skips steps it cannot
 * run, and routes NPCs around blocked cells. Build lays out cutscene objects at fixed positions
 * with the camera rig and dialogue UI. Play wraps steps in a Cutscene asset and starts it through
 * an invoker. Press simulates the Jump button and runs two frames.
 */
using System.Collections.Generic;
using Cinemachine;
using NorderenLocalization;
using TMPro;
using UnityEngine;
using Xunit;

public class CutsceneTests : GameTest
{
    /// <summary>
    /// A step type with no executor, used to check that such steps are skipped.
    /// </summary>
    private class UnknownStep : CutsceneStepData { }

    private GameObject box;
    private PlayerController player;
    private CinemachineVirtualCamera playerCam, camB;
    private Transform npc;
    private Animator door;
    private TMP_Text line;

    /// <summary>
    /// Steps refer to objects by the CutsceneObject id, which is set to the object's name; the
    /// returned transform is used to read positions.
    /// </summary>
    private static Transform Obj(string id, float x, float y)
    {
        GameObject go = new GameObject(id);
        go.transform.position = new Vector3(x, y, 0f);
        go.AddComponent<CutsceneObject>().id = id;
        return go.transform;
    }

    private void Build()
    {
        // Clears ids registered by earlier tests so that only this scene's objects resolve.
        SceneObjectRegistry.Clear();
        BuildCore();
        MapWorld.Grid();
        EngineLoop.Deferred(() =>
        {
            Add<CutsceneRunner>("Runner");
            player = Add<PlayerController>("Player");
            Add<ExporationUI>("HUD");
            Set(Add<GameCamera>("GameCamera"), "_camera", new GameObject("Cam", typeof(CinemachineBrain)).AddComponent<Camera>());
            CutsceneCameraManager cams = Add<CutsceneCameraManager>("Cams");
            cams.playerCam = playerCam = Add<CinemachineVirtualCamera>("PlayerCam");
            // The player camera starts at priority 10; after the reset step the test expects 10
            // here and 0 on the bound camera, which is raised to 20 while bound.
            playerCam.Priority = 10;
            cams.camA = Add<CinemachineVirtualCamera>("CamA");
            cams.camB = camB = Add<CinemachineVirtualCamera>("CamB");
            (box, _, line, _) = StoryWorld.AddDialogueUI(Add<Transform>("Dialogue"));
            npc = Obj("npc", 0f, 0f);
            // The NPC's animator is the one whose "Horizontal" float the rotate step writes.
            npc.gameObject.AddComponent<NPCPathfinderMover>().animator = npc.gameObject.AddComponent<Animator>();
            Obj("a", 2f, 0f);
            Obj("b", 2f, 2f);
            Obj("c", -3f, 1f);
            door = Obj("door", 5f, 0f).gameObject.AddComponent<Animator>();
            // A 1.5 s "Open" clip; the test checks that its normalized time reached 1 by the time
            // the parallel step is over.
            door.AddClip("Open", new AnimationClip { name = "Open", length = 1.5f });
        });
        // One frame so the deferred objects exist before any cutscene starts.
        EngineLoop.Frame();
    }

    private static void Play(params CutsceneStepData[] steps)
    {
        Cutscene cutscene = Asset<Cutscene>();
        cutscene.steps = new List<CutsceneStepData>(steps);
        // Set returns the invoker, so StartCutscene can be chained onto it.
        Set(Add<CutsceneInvoker>("Invoker"), "_cutscene", cutscene).StartCutscene();
    }

    private static void Press()
    {
        Input.SetButtonDown("Jump");
        EngineLoop.RunFrames(2);
    }

    [Fact]
    public void CutsceneRunsEveryStepInOrder()
    {
        Build();
        Dialogue dialogue = Asset<Dialogue>();
        DialogueLine[] lines = new DialogueLine[3];
        for (int i = 0; i < 3; i++)
            lines[i] = new DialogueLine { ID = i, NextLineID = i < 2 ? i + 1 : -1, speakerKey = "s", EventID = i == 1 ? "ev" : "", answers = new DialogueAnswer[0], dialogueLocalizedString = new LocalizedString { key = "line" + i } };
        Set(dialogue, "DialogueLines", lines);
        dialogue.speakers.Add(new SpeakerData { name = new LocalizedString { key = "s" } });
        GameEvent gameEvent = Asset<GameEvent>();
        int raised = 0;
        EngineLoop.Deferred(() =>
        {
            GameEventListener listener = Add<GameEventListener>("Listener");
            listener.Event = gameEvent;
            listener.Response.AddListener(() => raised++);
        });

        Play(new StepLockPlayerData { Lock = true },
            new StepBindCameraData { targetId = "npc", overrideBlend = true, blendTime = 0.5f },
            new StepParallelData { steps = { new StepMoveNPCData { npcId = "npc", targetIds = new[] { "a", "b" }, npcSpeed = 5f }, new StepPlayAnimationData { objectId = "door", stateName = "Open" } } },
            new StepRotateNPCData { npcId = "npc", direction = CutsceneNPCLookDirection.Left },
            new StepStartDialogueData { dialogue = dialogue },
            new StepWaitDialogueAdvanceData(),
            new StepPauseDialogueData { Pause = true },
            new StepTeleportObjectData { objectId = "npc", targetId = "c" },
            new StepGameEventInvokeData { gameEvent = gameEvent },
            new StepWaitSecondsData { seconds = 1f },
            new StepPauseDialogueData(),
            new StepWaitDialogueEventData { eventId = "ev" },
            new StepWaitDialogueEndData(),
            new StepResetCameraData(),
            new StepLockPlayerData());
        // The lock and camera-bind steps take effect during StartCutscene: the player is busy and
        // CamB follows the NPC at priority 20.
        Assert.Equal(PlayerStates.BUSY, player.State);
        Assert.Same(npc, camB.Follow);
        Assert.Equal(20, camB.Priority);

        Animator look = npc.GetComponent<Animator>();
        // Rotating left gives a negative Horizontal. The parallel step finished before it: the NPC
        // walked a (2,0) then b (2,2), and the door clip ran to its end.
        Assert.True(EngineLoop.RunUntil(() => look.GetFloat("Horizontal") < 0f));
        Assert.Equal(2f, npc.position.y);
        Assert.Equal(2f, npc.position.x);
        Assert.True(door.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
        CinemachineBrain brain = GameCamera.Instance.MainGameCamera.GetComponent<CinemachineBrain>();
        Assert.Same(camB, brain.ActiveVirtualCamera);
        // The 0.5 s blend override is over, and the brain's default blend is back at 2 s.
        Assert.Equal(2f, brain.m_DefaultBlend.BlendTime);

        EngineLoop.RunFrames(2);
        Assert.True(box.activeSelf);
        Assert.Equal("line0", line.text);
        Assert.Equal(0, raised);

        Press();
        Assert.False(box.activeSelf);
        Assert.Equal(new Vector3(-3f, 1f, 0f), npc.position);
        Assert.Equal(1, raised);

        Press();
        EngineLoop.RunSeconds(1f);
        Assert.True(box.activeSelf);
        Assert.Equal("line1", line.text);

        Press();
        Assert.Equal("line2", line.text);
        // CamB stays bound until the dialogue ends; the last press ends it, and the reset and
        // unlock steps then restore priorities 10/0 and state NONE.
        Assert.Equal(20, camB.Priority);
        Press();
        Assert.False(box.activeSelf);
        Assert.Equal(10, playerCam.Priority);
        Assert.Equal(0, camB.Priority);
        Assert.Equal(PlayerStates.NONE, player.State);
    }

    [Fact]
    public void ACutsceneStartedWhileAnotherPlaysIsIgnored()
    {
        Build();
        Play(new StepWaitSecondsData { seconds = 1f }, new StepTeleportObjectData { objectId = "npc", targetId = "a" });
        Play(new StepTeleportObjectData { objectId = "npc", targetId = "b" });
        // The second Play was ignored, and the first is still in its one-second wait, so the NPC
        // has not moved.
        Assert.Equal(Vector3.zero, npc.position);
        EngineLoop.RunSeconds(2f);
        // Only the first cutscene's teleport to a (2,0) ran; the dropped one would have put the
        // NPC at b.
        Assert.Equal(new Vector3(2f, 0f, 0f), npc.position);

        Play(new StepTeleportObjectData { objectId = "npc", targetId = "b" });
        // With nothing playing, a new cutscene starts and its teleport step runs at once.
        Assert.Equal(new Vector3(2f, 2f, 0f), npc.position);
    }

    [Fact]
    public void ACutCameraBindEndsAndGivesTheDefaultBlendBack()
    {
        Build();
        // A cut-style bind finishes without blending, so the next step runs and the default 2 s
        // blend is in place again.
        Play(new StepBindCameraData { targetId = "npc", overrideBlend = true, blendStyle = CinemachineBlendDefinition.Style.Cut },
            new StepTeleportObjectData { objectId = "npc", targetId = "c" });
        EngineLoop.RunFrames(2);
        Assert.Equal(new Vector3(-3f, 1f, 0f), npc.position);
        Assert.Equal(2f, GameCamera.Instance.MainGameCamera.GetComponent<CinemachineBrain>().m_DefaultBlend.BlendTime);
    }

    [Fact]
    public void StepsWithMissingObjectsOrNoExecutorAreSkipped()
    {
        Build();
        // Null step, step type without executor, unknown object id, unknown path target, rotating
        // a non-NPC, animating an object without an animator, and binding to an unknown target.
        // Only the final teleport is asserted on.
        Play(null, new UnknownStep(),
            new StepTeleportObjectData { objectId = "ghost", targetId = "a" },
            new StepMoveNPCData { npcId = "npc", targetIds = new[] { "a", "ghost" } },
            new StepRotateNPCData { npcId = "a" },
            new StepPlayAnimationData { objectId = "a" },
            new StepBindCameraData { targetId = "ghost" },
            new StepTeleportObjectData { objectId = "npc", targetId = "c" });
        EngineLoop.RunFrames(2);
        Assert.Equal(new Vector3(-3f, 1f, 0f), npc.position);
        Assert.Null(camB.Follow);
    }

    [Fact]
    public void NpcWalksAroundBlockedCellsAndSkipsUnreachableTargets()
    {
        Build();
        EngineLoop.Deferred(() =>
        {
            // Targets at cell centres: "wall" sits between the start and the goal, and "closed" is
            // asserted as unreachable, so the NPC ends at the goal.
            Obj("goal", 4.5f, 0.5f);
            Obj("wall", 2.5f, 0.5f);
            Obj("closed", 4.5f, 3.5f);
        });
        npc.position = new Vector3(0.5f, 0.5f, 0f);
        Play(new StepMoveNPCData { npcId = "npc", targetIds = new[] { "goal", "wall", "closed" }, npcSpeed = 5f }, new StepLockPlayerData { Lock = true });
        float top = 0f;
        // Records the highest y reached each frame until the lock step after the move has run.
        Assert.True(EngineLoop.RunUntil(() => { top = Mathf.Max(top, npc.position.y); return player.State == PlayerStates.BUSY; }));
        Assert.True(Vector3.Distance(new Vector3(4.5f, 0.5f, 0f), npc.position) < 1e-3f);
        // A peak y of 2.5 shows the path went two cells up to get round the blocked cell at (2.5,
        // 0.5).
        Assert.Equal(2.5f, top, 3);
    }
}
