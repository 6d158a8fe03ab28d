/*
 * Exercises combat in the "MainScene 1" scene by driving input frame by frame and reading enemy
 * and player health afterwards. Each test loads the scene again first, so no health, position or
 * state set in one test carries into the next. WarriorInFront moves the scene's warrior to a fixed
 * spot before a test attacks it. Strike returns the damage of the first hit that an action causes,
 * and Clones finds prefab copies by Unity's "(Clone)" name suffix. Durations are given in seconds
 * to Play.Wait, which rounds them to whole frames of Time.deltaTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    // The scene's warrior, moved into the player's HitBox and its own attack zone.
    static Warrior WarriorInFront()
    {
        Play.Load("MainScene 1");
        // Running a short wait after loading lets the scene's objects start up before the warrior
        // is moved; the second wait gives the new position a frame to take effect.
        Play.Wait(0.02f);
        Warrior warrior = Play.Get<Warrior>("Warrior");
        warrior.transform.position = new Vector3(0, 1.5f, 1.8f);
        Play.Wait(0.02f);
        return warrior;
    }

    static GameObject[] Clones(string name)
    {
        // Instantiate names each copy after its prefab plus "(Clone)", so this matches only
        // spawned shots and never the prefab object itself. The result can be empty.
        return Engine.objects.Where(o => o.name == name + "(Clone)").ToArray();
    }

    // Q, then the frames until the first hit lands; the damage it dealt.
    static float Strike(Enemy enemy, Action attack)
    {
        // Health is read before the action so that the loop can stop at the first change.
        float health = enemy.HealthCurrent;
        attack();
        // Steps at most 30 frames and stops as soon as health moves, so only the first hit is
        // counted; if nothing lands, the result is 0.
        for (int i = 0; i < 30 && enemy.HealthCurrent == health; i++)
            Engine.Frame();
        // Rounding to two decimals lets float results match exact values such as 3.9.
        return (float)Math.Round(health - enemy.HealthCurrent, 2);
    }

    [Fact]
    public void AxeHitsTheEnemyInTheHitBoxPushesItBackAndReplaysItsBlood()
    {
        Warrior warrior = WarriorInFront();
        Player player = Play.Get<Player>("Player");
        // These are the three single-hit outcomes: 3 × 1, 3 × 1.3 and 3 × 1.6.
        float[] single = { 3f, 3.9f, 4.8f };
        Assert.Contains(Strike(warrior, () => Play.Tap(KeyCode.Q)), single);
        // The hit pushes the warrior back from z 1.8 to between 2.7 and 2.81.
        Assert.InRange(warrior.transform.position.z, 2.7f, 2.81f);
        Assert.True(warrior.DeadBloodParticle.isPlaying);

        // The touch mode's attack button
        player.UseKeyBoard = false;
        // The 1.6 s wait lets the keyboard attack finish, and the warrior is put back because the
        // push moved it out of reach.
        Play.Wait(1.6f);
        warrior.transform.position = new Vector3(0, 1.5f, 1.8f);
        Play.Wait(0.02f);
        Assert.Contains(Strike(warrior, () => Play.Touch(1540, 224)), single);
    }

    [Fact]
    public void AttackMultipliersAreOneOneThreeOrOneSixOrTwoHitsOfOneThreeAndTwo()
    {
        Warrior warrior = WarriorInFront();
        // Push-back is zeroed so that the warrior stays in reach over as many as 400 attacks.
        Play.Get<Player>("Player").pushBack = 0;
        HashSet<float> seen = new HashSet<float>();
        // Attacks until all four outcomes have been seen, giving up after 400 tries. Health is
        // reset to 1000 each time, so the damage is 1000 minus what remains.
        for (int i = 0; i < 400 && seen.Count < 4; i++)
        {
            warrior.HealthCurrent = 1000;
            Play.Tap(KeyCode.Q);
            Play.Wait(0.1f);
            float damage = 1000 - warrior.HealthCurrent;
            // No damage after 0.1 s marks the two-hit attack: its first hit of 3.9 lands by 0.5 s,
            // and 1.5 s later the total is 9.9 (3.9 + 6).
            if (damage == 0)
            {
                Play.Wait(0.4f);
                Assert.Equal(3.9f, 1000 - warrior.HealthCurrent, 3);
                Play.Wait(1.5f);
                damage = 1000 - warrior.HealthCurrent;
            }
            seen.Add((float)Math.Round(damage, 2));
        }
        // The test expects exactly these four rounded totals in ascending order; a fifth value or
        // a missing one fails it.
        Assert.Equal(new[] { 3f, 3.9f, 4.8f, 9.9f }, seen.OrderBy(d => d));
    }

    [Fact]
    public void ShieldBlocksAFrameAfterWIsPressedUntilItIsReleased()
    {
        Play.Load("MainScene 1");
        Player player = Play.Get<Player>("Player");
        // With W held, blocking is still off after the first frame and on after the second, so the
        // block starts one frame late.
        Input.SetKey(KeyCode.W, true);
        Engine.Frame();
        Assert.False(player.IsBlocking);
        Engine.Frame();
        Assert.True(player.IsBlocking);
        // Walking sideways for 0.2 s does not end the block.
        Play.Walk(1, 0, 0.2f);
        Assert.True(player.IsBlocking);
        Input.SetKey(KeyCode.W, false);
        // Once W is released, blocking is off within 0.04 s.
        Play.Wait(0.04f);
        Assert.False(player.IsBlocking);
    }

    [Fact]
    public void BlockingStopsWarriorHitsFromTheFrontButNotFromBehind()
    {
        Warrior warrior = WarriorInFront();
        Player player = Play.Get<Player>("Player");
        Input.SetKey(KeyCode.W, true);
        // Holding W for three seconds in front of the warrior leaves health at 100, and
        // ignoreBlocking stays false.
        Play.Wait(3);
        Assert.Equal(100, player.health);
        Assert.False(warrior.ignoreBlocking);

        // With the warrior moved behind the player to z -1.8, ignoreBlocking turns true and one
        // hit of GetStrengthDamage gets through within a second.
        warrior.transform.position = new Vector3(0, 1.5f, -1.8f);
        Play.Wait(1);
        Assert.True(warrior.ignoreBlocking);
        Assert.Equal(100 - warrior.GetStrengthDamage(), player.health);
    }

    [Fact]
    public void ArrowsAndMagicHurtFromTheFrontUnlessBlockedAndThroughTheBackOnlyWhenBlocking()
    {
        // Runs all eight combinations of shot type, blocking and side. Side 1 starts the shot at z
        // 4 flying toward -z, and side -1 is the mirror case.
        foreach (string prefab in new[] { "Arrow", "Magic" })
            foreach (bool blocking in new[] { false, true })
                foreach (float side in new[] { 1f, -1f })
                {
                    Play.Load("MainScene 1");
                    Input.SetKey(KeyCode.W, blocking);
                    Play.Wait(0.04f);
                    // The prefab is found by name in the loaded scene, and its damage is set below
                    // so that a hurting shot always takes health from 100 to 90.
                    GameObject shot = (GameObject)UnityEngine.Object.Instantiate(Play.Find(prefab), new Vector3(0, 1.5f, 4 * side), Quaternion.identity);
                    shot.rigidbody.velocity = new Vector3(0, 0, -10 * side);
                    if (prefab == "Arrow")
                        shot.GetComponent<Arrow>().ArrowDamage = 10;
                    else
                        shot.GetComponent<BulletPlayerDamage>().DealDamage = 2;
                    Play.Wait(0.6f);
                    // A shot hurts from the front only without a block and from behind only with
                    // one: (1, false) and (-1, true) give 90, and the other two give 100.
                    bool hurt = side > 0 ? !blocking : blocking;
                    Assert.Equal(hurt ? 90 : 100, Play.Get<Player>("Player").health);
                    // Whether it hurt or not, the shot's velocity is zero afterwards.
                    Assert.Equal(Vector3.zero, shot.rigidbody.velocity);
                }
    }

    [Fact]
    public void HobGoblinFollowsStopsFacesThePlayerAndHitsEveryOneAndAHalfSeconds()
    {
        Play.Load("MainScene 1");
        // The HobGoblin is spawned at x 7 and uses a Warrior component for its stats.
        GameObject hobGoblin = (GameObject)UnityEngine.Object.Instantiate(Play.Find("HobGoblin"), new Vector3(7, 1.5f, 0), Quaternion.identity);
        Warrior warrior = hobGoblin.GetComponent<Warrior>();
        Player player = Play.Get<Player>("Player");
        Play.Wait(1);
        // After one second it has closed to an x between 4.5 and 5.5.
        Assert.InRange(hobGoblin.transform.position.x, 4.5f, 5.5f);
        // Waits up to 300 frames for the first hit.
        for (int i = 0; i < 300 && player.health == 100; i++)
            Engine.Frame();
        int damage = warrior.GetStrengthDamage();
        Assert.Equal(100 - damage, player.health);
        // The goblin faces -x, toward the player.
        Assert.Equal(-1, hobGoblin.transform.forward.x, 3);
        Vector3 stopped = hobGoblin.transform.position;
        // The next hit is absent at 1.48 s and present by 1.52 s, and the goblin has not moved
        // between the two hits.
        Play.Wait(1.48f);
        Assert.Equal(100 - damage, player.health);
        Play.Wait(0.04f);
        Assert.Equal(100 - 2 * damage, player.health);
        Assert.Equal(stopped.x, hobGoblin.transform.position.x);
    }

    [Fact]
    public void ArcherShootsEveryTwoSecondsFleesInsideSevenAndStopsFleeingForGoodFiveSecondsLater()
    {
        Play.Load("MainScene 1");
        Archer archer = Play.Get<Archer>("Archer");
        // By the formula checked in EnemyTests, an AccuracyBase of 400 makes GetAccuracy at most
        // about 2·e^(-13.3), so the shots are expected to hit.
        archer.AccuracyBase = 400;
        Player player = Play.Get<Player>("Player");
        // With the player at (-8, 1.5, 5), the first arrow's damage is in by 2.6 s.
        player.transform.position = new Vector3(-8, 1.5f, 5);
        Play.Wait(2.6f);
        int damage = (int)archer.GetArrowShotDamage();
        Assert.Equal(100 - damage, player.health);
        // The single arrow clone has stopped, it is gone half a second later, and 1.5 s after that
        // the second hit lands two seconds after the first.
        Assert.Equal(Vector3.zero, Clones("Arrow").Single().rigidbody.velocity);
        Play.Wait(0.5f);
        Assert.Empty(Clones("Arrow"));
        Play.Wait(1.5f);
        Assert.Equal(100 - 2 * damage, player.health);

        // A zero agent speed keeps the archer in place while the player is moved around it: at 5
        // units it flees, and at 12 it does not.
        archer.GetComponent<NavMeshAgent>().speed = 0;
        Vector3 at = archer.transform.position;
        player.transform.position = at + new Vector3(5, 0, 0);
        Play.Wait(0.1f);
        Assert.True(archer.runAway);
        player.transform.position = at + new Vector3(12, 0, 0);
        Play.Wait(0.1f);
        Assert.False(archer.runAway);
        // Back at 5 units, it flees again, still at 4.6 s but no longer at 4.9 s, and it stays
        // stopped at 5.9 s although the player is still close.
        player.transform.position = at + new Vector3(5, 0, 0);
        Play.Wait(4.6f);
        Assert.True(archer.runAway);
        Play.Wait(0.3f);
        Assert.False(archer.runAway);
        Play.Wait(1);
        Assert.False(archer.runAway);

        // Killed or fleeing during the two-second wait: no arrow.
        foreach (bool kill in new[] { true, false })
        {
            Play.Load("MainScene 1");
            player = Play.Get<Player>("Player");
            player.transform.position = new Vector3(-8, 1.5f, 5);
            Play.Wait(1);
            // One second into the wait the archer is killed or the player is moved to (-11, 1.5,
            // 8). In both cases no arrow clone exists 1.5 s later.
            if (kill)
                Play.Get<Archer>("Archer").HealthCurrent = 0;
            else
                player.transform.position = new Vector3(-11, 1.5f, 8);
            Play.Wait(1.5f);
            Assert.Empty(Clones("Arrow"));
        }
    }

    [Fact]
    public void ShamanCastsMagicTwoThenMagicAndFleesInsideSevenUntilBeyondEleven()
    {
        Play.Load("MainScene 1");
        Schaman schaman = Play.Get<Schaman>("Schaman");
        // Sets a near-zero spread, a spawn point in front of and below the shaman, and a
        // one-second lifetime on the scene's Magic2 object, which the clones are expected to
        // inherit.
        schaman.AccuracyBase = 400;
        schaman.magicSpawnPoint.localPosition = new Vector3(0, -0.3f, 1);
        Play.Get<BulletPlayerDamage>("Magic2").DestroyTime = 1;
        Player player = Play.Get<Player>("Player");
        player.transform.position = new Vector3(8, 1.5f, 5);
        Play.Wait(3);
        // Turned toward the player about y
        Vector3 up = Clones("Magic2").Single().transform.rotation * Vector3.up;
        // The clone's up axis, flattened onto the ground plane, points at the player within 5°.
        Assert.InRange(Vector3.Angle(new Vector3(up.x, 0, up.z), player.transform.position - schaman.transform.position), 0, 5);
        // No Magic clone exists yet. By 3.6 s, Magic2 has dealt five times GetMagicDamage,
        // truncated to an int.
        Assert.Empty(Clones("Magic"));
        Play.Wait(0.6f);
        int damage = (int)(schaman.GetMagicDamage() * 5);
        Assert.Equal(100 - damage, player.health);
        Play.Wait(1);
        // The Magic2 clone is gone within its lifetime, and two seconds later one Magic clone has
        // dealt the same damage again.
        Assert.Empty(Clones("Magic2"));
        Play.Wait(2);
        Assert.Single(Clones("Magic"));
        Assert.Equal(100 - 2 * damage, player.health);

        // With the shaman pinned, it flees at 5 units, still flees at 10, and stops at 12.
        schaman.GetComponent<NavMeshAgent>().speed = 0;
        player.transform.position = schaman.transform.position + new Vector3(-5, 0, 0);
        Play.Wait(0.1f);
        Assert.True(schaman.runAway);
        player.transform.position = schaman.transform.position + new Vector3(-10, 0, 0);
        Play.Wait(0.1f);
        Assert.True(schaman.runAway);
        player.transform.position = schaman.transform.position + new Vector3(-12, 0, 0);
        Play.Wait(0.1f);
        Assert.False(schaman.runAway);

        // Killed during the waits: no magic.
        Play.Load("MainScene 1");
        Play.Find("Player").transform.position = new Vector3(8, 1.5f, 5);
        Play.Wait(1);
        // The shaman is killed one second in, and no Magic2 appears in the next two seconds.
        Play.Get<Schaman>("Schaman").HealthCurrent = 0;
        Play.Wait(2);
        Assert.Empty(Clones("Magic2"));
    }

    [Fact]
    public void EnemiesStartFromScaledStatsTheirBarsShrinkAndADeathCountsOnce()
    {
        Play.Load("MainScene 1");
        Play.Wait(0.02f);
        foreach (string name in new[] { "Warrior", "Archer", "Schaman" })
        {
            Enemy enemy = Play.Get<Enemy>(name);
            // Each enemy starts with HealthCurrent equal to GetHitPoints and its agent speed equal
            // to GetSpeed.
            Assert.Equal(enemy.GetHitPoints(), enemy.HealthCurrent);
            Assert.Equal(enemy.GetSpeed(), enemy.GetComponent<NavMeshAgent>().speed);
        }
        Warrior warrior = Play.Get<Warrior>("Warrior");
        Transform bar = warrior.transform.FindChild("HealthBar");
        // At health 15 the warrior's bar has an x scale of 0.5.
        warrior.HealthCurrent = 15;
        Play.Wait(0.02f);
        Assert.Equal(0.5f, bar.localScale.x, 3);

        GameManager gameManager = Play.Get<GameManager>("GameManager");
        // A second, lower value after death does not add a second kill, and the bar collapses to
        // zero on every axis.
        warrior.HealthCurrent = 0.5f;
        Play.Wait(0.2f);
        warrior.HealthCurrent = -3;
        Play.Wait(0.2f);
        Assert.Equal(1, gameManager.EnemiesKilled);
        Assert.Equal(Vector3.zero, bar.localScale);
        // Once the animator has taken the Dead trigger, it is not set again.
        warrior.animator.SetBool("Dead", false);
        Play.Wait(0.1f);
        Assert.False(warrior.animator.GetBool("Dead"));
        // About 1.8 s after death the ghost particles play. By 3.3 s the warrior is destroyed,
        // which Unity's == null reports, and the kill count is still 1.
        Play.Wait(1.7f);
        Assert.True(warrior.GhostParticle.isPlaying);
        Play.Wait(1.5f);
        Assert.True(warrior == null);
        Assert.Equal(1, gameManager.EnemiesKilled);
    }
}
