/*
 * Checks the shared rule classes one by one: the duration timer, the fair index randomizer,
 * Health, the paths by which HitHandler refuses or delays hits, the service lookups and the
 * trigger monitor. Most tests still run inside the freshly built level, so time advances only
 * through Wait, and Health and HitHandler are exercised on the level's boss and player. Where the
 * behaviour is random, the test repeats it many times instead of fixing the outcome.
 */
using System;
using System.Collections.Generic;
using App;
using App.Player;
using App.Util;
using UnityEngine;
using Xunit;

public class RuleTests : LevelTest {
    [Fact]
    public void DurationTimer_runs_stays_done_until_stopped_and_fakes_done() {
        Wait(0.1f);
        var timer = new DurationTimer();
        // A new timer is neither running, in progress nor done. After Run it is running and in
        // progress until 0.5 s pass. Then it reports done, even 0.5 s later, until Stop clears
        // both running and done.
        Assert.False(timer.Running() || timer.InProgress() || timer.Done());
        timer.Run(0.5f);
        Assert.True(timer.Running() && timer.InProgress() && !timer.Done());
        Wait(0.5f);
        Assert.True(timer.Done() && !timer.InProgress());
        Wait(0.5f);
        Assert.True(timer.Done());
        timer.Stop();
        Assert.False(timer.Running() || timer.Done());

        // FakeDone(1) on a 3 s run marks the timer done and replaces the target duration with 1,
        // so progress reads 1 s.
        timer.Run(3);
        timer.FakeDone(1);
        Assert.True(timer.Done());
        Assert.Equal(1f, timer.GetTargetDuration());
        Assert.Equal(1f, timer.GetProgressInSeconds(), 3);
    }

    [Fact]
    public void FairIndexRandomizer_never_repeats_at_once_brings_every_index_round_and_honours_weight_zero() {
        // Each of the 50 rounds makes a new randomizer over three indices, with index 0 weighted
        // zero. The first draw must not be 0. None of the next 20 draws may equal the one before
        // it. By the end, all three indices must have appeared.
        for (var round = 0; round < 50; round++) {
            var randomizer = new FairIndexRandomizer(3);
            randomizer.SetWeight(0, 0);
            var last = randomizer.GetRandomIndex();
            Assert.NotEqual(0, last);
            var seen = new HashSet<int> { last };
            for (var i = 0; i < 20; i++) {
                var next = randomizer.GetRandomIndex();
                Assert.NotEqual(last, next);
                seen.Add(last = next);
            }
            Assert.Equal(3, seen.Count);
        }
    }

    [Fact]
    public void Health_dies_once_ignores_damage_to_the_dead_and_can_be_kept_above_zero() {
        Wait(0.02f);
        var health = GameObject.FindWithTag("Boss").GetComponent<Health>();
        int deaths = 0, damages = 0;
        health.OnDie += () => deaths++;
        health.OnDamage += (damage, type, agressor) => damages++;
        // Three hits of 0.5 on the boss: the first two count as damage and the second kills. The
        // third, on a dead boss, raises no event, so OnDie fires once and OnDamage twice.
        health.ApplyDamage(0.5f);
        health.ApplyDamage(0.5f);
        health.ApplyDamage(0.5f);
        Assert.True(health.Dead());
        Assert.Equal(1, deaths);
        Assert.Equal(2, damages);

        // After ResetHealth, KeepAtLeastOne keeps even 5 damage from killing the boss, so OnDie
        // stays at one call.
        health.ResetHealth();
        health.KeepAtLeastOne = true;
        health.ApplyDamage(5);
        Assert.False(health.Dead());
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void HitHandler_refuses_hits_under_PreventHit_immunity_or_a_repeated_attack_id() {
        Wait(0.02f);
        var hitHandler = player.GetComponent<HitHandler>();
        // PreventHit and a 0.5 s immunity each refuse a hit. Once the immunity has run out, a hit
        // with attack id 7 lands and a second with the same id is refused, so health is 1 - 0.1 =
        // 0.9.
        hitHandler.PreventHit = true;
        Assert.False(hitHandler.HandleHit(0.1f, HitType.Kick));
        hitHandler.PreventHit = false;
        hitHandler.SetImmunity(0.5f);
        Assert.False(hitHandler.HandleHit(0.1f, HitType.Kick));
        Wait(0.6f);
        Assert.True(hitHandler.HandleHit(0.1f, HitType.Kick, true, 7));
        Assert.False(hitHandler.HandleHit(0.1f, HitType.Kick, true, 7));
        Assert.Equal(0.9f, PlayerHealth.CurrentHealth, 3);
    }

    [Fact]
    public void HitHandler_frozen_hit_lands_later_or_is_cancelled() {
        Wait(0.02f);
        var hitHandler = player.GetComponent<HitHandler>();
        var body = player.GetComponent<Rigidbody2D>();
        // A Tornado hit with a delay of 0.5 makes the body kinematic and holds back the damage. At
        // 0.4 s health is still full; within 0.2 s more the 0.25 lands, the body is dynamic again
        // and it is thrown at -4.
        hitHandler.HandleHit(0.25f, HitType.Tornado, false, 0, 0.5f);
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Wait(0.4f);
        Assert.Equal(1f, PlayerHealth.CurrentHealth);
        WaitUntil(() => PlayerHealth.CurrentHealth < 1, 0.2f);
        Assert.Equal(0.75f, PlayerHealth.CurrentHealth, 3);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.Equal(-4f, body.velocity.x, 3);

        hitHandler.HandleHit(0.25f, HitType.Tornado, false, 0, 0.5f);
        // StornoFrozenHit drops the pending hit and makes the body dynamic again, so health is
        // still 0.75 after 0.6 s.
        hitHandler.StornoFrozenHit();
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Wait(0.6f);
        Assert.Equal(0.75f, PlayerHealth.CurrentHealth, 3);

        // Passing Vector2.right as the last argument throws the player at +4 instead of -4.
        hitHandler.HandleHit(0.25f, HitType.Tornado, true, 0, 0.5f, Vector2.right);
        WaitUntil(() => PlayerHealth.CurrentHealth < 0.75f, 0.6f);
        Assert.Equal(4f, body.velocity.x, 3);
    }

    [Fact]
    public void ServiceLocator_and_GetComponentSafe_name_what_is_missing() {
        // Lookups of absent objects must throw InvalidOperationException naming what was missing.
        // GetComponentSafe names the searched object, the player, as well. Passing false to Get
        // returns null instead of throwing.
        Assert.Contains("Pauser", Assert.Throws<InvalidOperationException>(() => ServiceLocator.Get<Pauser>()).Message);
        Assert.Null(ServiceLocator.Get<Pauser>(false));
        Assert.Contains("Ship", Assert.Throws<InvalidOperationException>(() => ServiceLocator.GetGameObject("Ship")).Message);
        var missing = Assert.Throws<InvalidOperationException>(() => player.transform.GetComponentSafe<Pauser>()).Message;
        Assert.Contains("Pauser", missing);
        Assert.Contains("Player", missing);
        Assert.Contains("Pauser", Assert.Throws<InvalidOperationException>(() => player.GetComponentInChildrenSafe<Pauser>()).Message);
    }

    [Fact]
    public void TriggerMonitor_holds_a_mark_for_the_physics_step_after_it() {
        // A mark is not visible before the next FixedUpdate. It holds for that one step, along
        // with the marked transform, and the following FixedUpdate clears it.
        var monitor = new TriggerMonitor();
        monitor.MarkTrigger(player.transform);
        Assert.False(monitor.IsTriggered());
        monitor.FixedUpdate();
        Assert.True(monitor.IsTriggered());
        Assert.Same(player.transform, monitor.GetTrigger());
        monitor.FixedUpdate();
        Assert.False(monitor.IsTriggered());
    }
}
