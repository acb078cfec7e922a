/*
 * Plays a stage and acts on its first enemy boat directly. One fact checks that its state machine
 * holds Dead once reached. The other checks that wave hits strip the boat's humans until it sinks.
 */
using System.Linq;
using BoatNS;
using GameHost;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void BoatStateMachineSwitchesOnlyWhereCanSwitchToAllows()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Stage();
        // Tapping the mask starts play; every Host.Tap, Drag and Type in these tests is expected
        // to return null.
        Assert.Null(Host.Tap("maskBtn"));
        Host.Frame();
        var enemy = Stage.Instance.enemys[0];
        Assert.NotEqual(FSM.State.Dead, enemy.fsmState);
        enemy.Dead();
        Assert.Equal(FSM.State.Dead, enemy.fsmState);
        // Once the boat is dead, a request to switch it to Moving leaves it Dead.
        enemy.fsm.ChangeState(FSM.State.Moving);
        Assert.Equal(FSM.State.Dead, enemy.fsmState);
    }

    [Fact]
    public void ABoatHitByWavesLosesHumansAndSinksWhenNoneIsLeft()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Stage();
        Assert.Null(Host.Tap("maskBtn"));
        Host.Frame();
        Host.Wait(2);
        var stage = Stage.Instance;
        var enemy = stage.enemys[0];
        // ToList fixes the three flowing humans before any hit, so the loop does not walk
        // stage.humans while OnBoatHitHuman acts on it.
        foreach (var h in stage.humans.Where(h => h.state == Human.State.Flowing).Take(3).ToList())
            stage.OnBoatHitHuman(enemy, h);
        int before = enemy.humanCount;
        Assert.True(before >= 3);
        var wave = Game.Instance.pool.wave.Get();
        wave.Attake(stage.player, false);
        Assert.True(stage.OnWaveHitBoat(wave, enemy));
        Assert.True(enemy.humanCount < before);
        // Capped at ten hits, so a boat that never sinks fails the asserts below instead of
        // looping forever.
        for (int i = 0; i < 10 && enemy.fsmState != FSM.State.Dead; i++)
            stage.OnWaveHitBoat(wave, enemy);
        Assert.Equal(0, enemy.humanCount);
        Assert.Equal(FSM.State.Dead, enemy.fsmState);
    }
}
