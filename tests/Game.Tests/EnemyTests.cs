/*
 * Checks each enemy's scaled stat methods against formulas recomputed from the GameManager's five
 * stat fields and the enemy's base and scaling fields. The stats are changed and read back without
 * running a frame, so the methods have to read the GameManager when they are called.
 */
using System;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void ScaledStatsFollowTheGameManagerFoundByTag()
    {
        Play.Load("MainScene 1");
        GameManager gameManager = Play.Get<GameManager>("GameManager");
        // Two stat sets: all ones, and a mixed set, given in the order strength, accuracy, health,
        // speed, magic.
        foreach (int[] stats in new[] { new[] { 1, 1, 1, 1, 1 }, new[] { 4, 6, 3, 5, 7 } })
        {
            gameManager.strength = stats[0];
            gameManager.accuracy = stats[1];
            gameManager.health = stats[2];
            gameManager.speed = stats[3];
            gameManager.magic = stats[4];
            foreach (string name in new[] { "Warrior", "Archer", "Schaman" })
            {
                Enemy e = Play.Get<Enemy>(name);
                float str = stats[0], acc = stats[1], hp = stats[2], spd = stats[3], mag = stats[4];
                // Int results are compared exactly after the same truncating cast, and float
                // results to four decimals. With speed 1 the speed term is Sqrt(scaling × 0.01) /
                // 5, which is small but positive.
                Assert.Equal((int)(e.HealthBase + hp * e.HealthScalling * 0.75f), e.GetHitPoints());
                Assert.Equal(e.SpeedBase + MathF.Sqrt(e.SpeedBaseScalling * (spd - 0.99f)) / 5f, e.GetSpeed(), 4);
                Assert.Equal(2 * MathF.Pow(2.718f, -(acc * e.AccuracyBaseScalling + e.AccuracyBase) / 30f), e.GetAccuracy(), 4);
                Assert.Equal((int)(e.StrengthBase + 3f * e.StrengthScalling * MathF.Sqrt(2 * str)), e.GetStrengthDamage());
                Assert.Equal(MathF.Sqrt(e.MagicBase + mag * 16 * e.MagicBaseScalling * e.MagicBaseScalling) / 2.5f, e.GetMagicDamage(), 4);
                Assert.Equal((int)(e.StrengthBase + MathF.Sqrt(acc + str / 4f) * MathF.Sqrt(acc)), e.GetArrowShotDamage());
            }
        }
    }
}
