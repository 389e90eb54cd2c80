/*
 * Plays arena matches through Arena's text commands and frame steps, and checks the MainGameFlow
 * states, faith steps, monk kills, boss skill phases and bullets that result. The field
 * initializer gives every test a fresh Arena with its output discarded, because xUnit makes a new
 * class instance per test. One test rebuilds the arena with a StringWriter so it can read what the
 * replayed script prints.
 */
using System.Collections.Generic;
using System.IO;
using InControl;
using UnityEngine;
using Xunit;

public class MatchTests
{
    Arena arena = Arena.Build(TextWriter.Null);

    void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            arena.Frame();
    }

    void Press(int player, InputControlType control)
    {
        // Key presses go through the same Run method that replays lines from match.txt.
        arena.Run("press " + player + " " + control);
    }

    // Two joined players in a running match.
    void StartMatch()
    {
        arena.flow.EnterPlayersLobby();
        Press(0, InputControlType.Action1);
        Press(1, InputControlType.Action1);
        Press(0, InputControlType.Start);
    }

    [Fact]
    public void MatchTxtPlaysFromTitleToGameOverAndTheDeityWins()
    {
        // Climbs from the test binary's folder until one ancestor holds example/match.txt. If none
        // does, GetDirectoryName returns null at the root and Path.Combine throws.
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "example", "match.txt")))
            dir = Path.GetDirectoryName(dir);
        StringWriter output = new StringWriter();
        arena = Arena.Build(output);
        foreach (string line in File.ReadAllLines(Path.Combine(dir, "example", "match.txt")))
            arena.Run(line);

        // The printed log must show that the fight was reached, and the flow must end with player
        // 0 winning and player 1's object inactive.
        Assert.Contains("state: DivinityFight", output.ToString());
        Assert.Equal(MainGameFlow.FlowState.EndOfGame, arena.flow.FlowSate);
        Assert.Equal(0, arena.flow.m_playerWinnerIndex);
        Assert.False(arena.players[1].gameObject.activeSelf);
    }

    [Fact]
    public void APlayerWhoLeavesTheLobbyCannotStartTheMatch()
    {
        arena.flow.EnterPlayersLobby();
        Press(0, InputControlType.Action1);
        // Action2 after joining takes player 0 out again, so Start finds nobody and the lobby
        // stays open.
        Press(0, InputControlType.Action2);
        Press(0, InputControlType.Start);

        Assert.False(arena.players[0].m_hasJoinedGame);
        Assert.Empty(arena.flow.AllPlayingCharacters);
        Assert.Equal(MainGameFlow.FlowState.PlayerAreJoining, arena.flow.FlowSate);
    }

    [Fact]
    public void FaithStepsAreGrantedOnceEachAndABigGainSkipsStepOne()
    {
        StartMatch();
        CharacterBehaviour first = arena.players[0], second = arena.players[1];

        // A gain of 30 faith reaches step 1 only; 60 more reaches step 2.
        arena.flow.OnCharacterGainFaith(first, 30);
        Assert.True(first.m_hasReachedStep1);
        Assert.False(first.m_hasReachedStep2);
        arena.flow.OnCharacterGainFaith(first, 60);
        Assert.True(first.m_hasReachedStep2);

        // A single gain of 70 reaches step 2 while step 1 stays unset, and reaching a step does
        // not end the game.
        arena.flow.OnCharacterGainFaith(second, 70);
        Assert.True(second.m_hasReachedStep2);
        Assert.False(second.m_hasReachedStep1);
        Assert.Equal(MainGameFlow.FlowState.IsGameRunning, arena.flow.FlowSate);
    }

    [Fact]
    public void KillingMonksGivesFaithUntilTheLeaderIsUnleashed()
    {
        StartMatch();
        // With the ending set at 50 faith, two kills worth 25 each trigger it.
        arena.flow.faithAmountToTriggerEnding = 50;
        arena.flow.waveManager.StartWave(false);
        // One frame lets the wave spawn its monks.
        Frames(1);
        List<PossessedMonk> monks = new List<PossessedMonk>(arena.flow.m_allMonks);

        monks[0].DealDamage(3, arena.players[1], Vector3.forward);
        Assert.Equal(25, arena.players[1].m_faith);
        Assert.Equal(PossessedMonk.MonkState.Dead, monks[0].CurrentState);
        // Calling OnDie again on a dead monk adds no faith.
        monks[0].OnDie(true);
        Assert.Equal(25, arena.players[1].m_faith);

        monks[1].DealDamage(3, arena.players[1], Vector3.forward);
        // The second kill brings player 1 to 50: the monks are cleared and the other player is
        // held Idle.
        Assert.Equal(MainGameFlow.FlowState.SpawningDivinity, arena.flow.FlowSate);
        Assert.Empty(arena.flow.m_allMonks);
        Assert.Equal(CharacterState.Idle, arena.players[0].m_state);
        // After 60 frames the leader is GodLike with m_divinityLife as its life, and the other
        // player is back to Alive.
        Frames(60);
        Assert.Equal(CharacterState.GodLike, arena.players[1].m_state);
        Assert.Equal(CharacterState.Alive, arena.players[0].m_state);
        Assert.Equal(arena.flow.m_divinityLife, arena.players[1].m_lifeCurrent);
    }

    [Fact]
    public void ATieKeepsTheFirstLeaderWhoWinsAloneAndLosesAtNoLife()
    {
        StartMatch();
        // Both players have 40 faith, and the tie keeps player 0. With player 1 removed, one frame
        // of the fight ends the game.
        arena.flow.OnCharacterGainFaith(arena.players[0], 40);
        arena.flow.OnCharacterGainFaith(arena.players[1], 40);
        arena.flow.RemovePlayer(arena.players[1]);
        arena.flow.SetState(MainGameFlow.FlowState.DivinityFight);
        Frames(1);
        Assert.Equal(0, arena.flow.m_playerWinnerIndex);
        Assert.Equal(MainGameFlow.FlowState.EndOfGame, arena.flow.FlowSate);

        // With the leader's life at 0, rerunning the fight records 666 as the winner index instead
        // of 0.
        arena.players[0].m_lifeCurrent = 0;
        arena.flow.SetState(MainGameFlow.FlowState.DivinityFight);
        Frames(1);
        Assert.Equal(666, arena.flow.m_playerWinnerIndex);
    }

    [Fact]
    public void ABulletThatHitsABulletStopperDiesWithNoEffect()
    {
        GameObject stopper = new GameObject("Stopper");
        stopper.transform.position = new Vector3(-6, 0, 2);
        stopper.AddComponent<SphereCollider>().radius = 0.5f;
        stopper.AddComponent<BulletStopper>();
        arena.players[0].m_weapon.m_trajectoryOffset = new AnimationCurve();
        arena.players[0].GameStarted();
        // Holding Action1 for one frame and then releasing it fires exactly one bullet.
        arena.Run("hold 0 Action1");
        Frames(1);
        arena.Run("release 0 Action1");
        Assert.Single(Object.FindObjectsOfType<Bullet>());

        // Within 12 frames the bullet meets the stopper at (-6, 0, 2) and is removed without
        // spawning a BulletEffect.
        Frames(12);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Assert.Empty(Object.FindObjectsOfType<BulletEffect>());
    }

    [Fact]
    public void DestroyingTheFlowStopsTheControllersRumble()
    {
        // Destroying the flow's object immediately must zero the rumble started on device 2.
        arena.devices[2].Vibrate(1);
        Object.DestroyImmediate(arena.flow.gameObject);
        Assert.Equal(0, arena.devices[2].Vibration);
    }

    [Fact]
    public void TheDashRunsItsPhasesInOrderAndEndsWithTheGodColliderOff()
    {
        CharacterBehaviour deity = arena.players[0];
        BossSkill dash = arena.flow.m_bossSkills[0];
        deity.m_state = CharacterState.GodLike;
        dash.ActivateSkill(deity);
        Assert.Equal(CharacterState.UsingSkill, deity.m_state);

        // The phase is recorded each time the skill state changes, stepping one frame at a time
        // until Over.
        List<BossSkillState> phases = new List<BossSkillState> { dash.m_state };
        bool colliderOnWhileActive = false;
        while (dash.m_state != BossSkillState.Over)
        {
            Frames(1);
            if (dash.m_state != phases[phases.Count - 1])
                phases.Add(dash.m_state);
            // The god collider must be on in at least one frame during Active.
            colliderOnWhileActive |= dash.m_state == BossSkillState.Active && deity.m_godCollider.enabled;
        }

        Assert.Equal(new[] { BossSkillState.PreHit, BossSkillState.Active, BossSkillState.PostHit, BossSkillState.Over }, phases);
        Assert.True(colliderOnWhileActive);
        // At the end the collider and the trail are off, the deity is GodLike again, and it has
        // moved forward along z.
        Assert.False(deity.m_godCollider.enabled);
        Assert.False(deity.m_godTrailRenderer.enabled);
        Assert.Equal(CharacterState.GodLike, deity.m_state);
        Assert.True(deity.transform.position.z > 0);
    }
}
