/*
 * Tests the level cycle: killing every enemy raises LevelCount, plays the end effect and shows the
 * level completed screen three seconds later. Stat buttons on that screen spend points, and the
 * prepare screen then spawns a stronger wave around two spawners. Enemies are found by the Enemy
 * tag, and WinFirstLevel leaves a test on the completed screen after the first wave.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Returns every object tagged Enemy as its Enemy component.
    /// </summary>
    static Enemy[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Select(o => o.GetComponent<Enemy>()).ToArray();
    }

    // The first wave killed; the level completed screen is up and the bodies are gone.
    static GameManager WinFirstLevel()
    {
        Play.Load("MainScene 1");
        Play.Wait(0.02f);
        foreach (Enemy enemy in Enemies())
            enemy.HealthCurrent = 0;
        // Five seconds is longer than the three-second delay before the completed screen appears.
        Play.Wait(5);
        return Play.Get<GameManager>("GameManager");
    }

    [Fact]
    public void LastDeathWinsTheLevelAndTheScreenComesThreeSecondsLaterWithHealthRestored()
    {
        Play.Load("MainScene 1");
        Play.Wait(0.02f);
        GameManager gameManager = Play.Get<GameManager>("GameManager");
        Player player = Play.Get<Player>("Player");
        player.health = 50;
        Play.Get<Enemy>("Warrior").HealthCurrent = 0;
        Play.Get<Enemy>("Archer").HealthCurrent = 0;
        Play.Wait(0.1f);
        // With two of the three enemies dead, LevelCount is still 1; the third death raises it to
        // 2 within 0.02 s.
        Assert.Equal(1, gameManager.LevelCount);
        Play.Get<Enemy>("Schaman").HealthCurrent = 0;
        Play.Wait(0.02f);
        Assert.Equal(2, gameManager.LevelCount);
        Assert.True(Play.Get<ParticleSystem>("EndLevelEffect").isPlaying);
        // The completed screen is not up at 2.92 s but is up at 3.02 s, and by then the player's
        // health is back to Player.BaseHealth.
        Play.Wait(2.9f);
        Assert.False(Play.Find("LevelCompleted").activeSelf);
        Play.Wait(0.1f);
        Assert.True(Play.Find("LevelCompleted").activeSelf);
        Assert.Equal(Player.BaseHealth, player.health);
    }

    [Fact]
    public void StatButtonsSpendThePointsTheLastClosesTheScreenAndThePrepareScreenBringsAStrongerWave()
    {
        GameManager gameManager = WinFirstLevel();
        // The first level grants 3 points. Each stat button spends one point and adds one to its
        // stat, and spending the last point swaps the completed screen for the prepare screen.
        Assert.Equal("3", Play.Get<Text>("PointsText").text);
        Assert.Equal("1", Play.Get<Text>("StrengthText").text);
        Play.Click("AddStrength");
        Play.Click("AddHealth");
        Assert.Equal("1", Play.Get<Text>("PointsText").text);
        Assert.True(Play.Find("LevelCompleted").activeSelf);
        Play.Click("AddHealth");
        Assert.False(Play.Find("LevelCompleted").activeSelf);
        Assert.True(Play.Find("PrepareScreen").activeSelf);
        // The result is strength 2, health 3 (1 plus two clicks), the other stats 1 and no points
        // left.
        Assert.Equal(new[] { 2, 1, 3, 1, 1, 0 }, new[] { gameManager.strength, gameManager.accuracy, gameManager.health, gameManager.speed, gameManager.magic, gameManager.Points });
        Assert.Equal("3", Play.Get<Text>("HealthText").text);

        Play.Click("PrepareScreen");
        Assert.False(Play.Find("PrepareScreen").activeSelf);
        // Clicking the prepare screen hides it and grants 3 new points.
        Assert.Equal(3, gameManager.Points);
        Assert.Equal("3", Play.Get<Text>("PointsText").text);
        Enemy[] wave = Enemies();
        foreach (string name in new[] { "Spawner1", "Spawner2" })
        {
            Vector3 centre = Play.Find(name).transform.position;
            // Each spawner has 2 to 11 enemies within 4 units on the ground plane, and every enemy
            // stands at y 1.5.
            int count = wave.Count(e => new Vector2(e.transform.position.x - centre.x, e.transform.position.z - centre.z).magnitude <= 4);
            Assert.InRange(count, 2, 11);
        }
        Assert.All(wave, e => Assert.Equal(1.5f, e.transform.position.y));
        Play.Wait(0.02f);
        // One frame later each enemy's health uses health stat 3: HealthBase + 3 × HealthScalling
        // × 0.75, truncated.
        Assert.All(wave, e => Assert.Equal((int)(e.HealthBase + 3 * e.HealthScalling * 0.75f), e.HealthCurrent));
    }

    [Fact]
    public void TheSpawnedWaveIsCountedSoOnlyItsLastDeathWinsTheNextLevel()
    {
        GameManager gameManager = WinFirstLevel();
        Play.Click("AddSpeed");
        Play.Click("AddSpeed");
        Play.Click("AddSpeed");
        Play.Click("PrepareScreen");
        Play.Wait(0.02f);
        Enemy[] wave = Enemies();
        // All spawned enemies but the first are killed, and LevelCount stays at 2 until that last
        // one dies. Kills then total the first wave's 3 plus this wave.
        foreach (Enemy enemy in wave.Skip(1))
            enemy.HealthCurrent = 0;
        Play.Wait(0.1f);
        Assert.Equal(2, gameManager.LevelCount);
        wave[0].HealthCurrent = 0;
        Play.Wait(0.02f);
        Assert.Equal(3, gameManager.LevelCount);
        Assert.Equal(3 + wave.Length, gameManager.EnemiesKilled);
    }

    [Fact]
    public void GameOverShowsTimeLevelAndKillsAndItsClickReloadsTheLevel()
    {
        Play.Load("MainScene 1");
        // After one kill the player dies, and the game over screen shows the time since load,
        // level 1 and 1 kill.
        Play.Wait(1);
        Play.Get<Enemy>("Warrior").HealthCurrent = 0;
        Play.Wait(0.1f);
        GameManager gameManager = Play.Get<GameManager>("GameManager");
        Play.Get<Player>("Player").health = 0;
        Play.Wait(0.02f);
        Assert.True(Play.Find("GameOverScreen").activeSelf);
        Assert.Equal(Time.timeSinceLevelLoad.ToString(), Play.Get<Text>("TimeText").text);
        Assert.Equal("1", Play.Get<Text>("LevelText").text);
        Assert.Equal("1", Play.Get<Text>("KillsText").text);

        // Clicking the screen loads the level again: the old GameManager is destroyed, the screen
        // is hidden, the player has 100 health and there are three enemies again.
        Play.Click("GameOverScreen");
        Assert.True(gameManager == null);
        Assert.False(Play.Find("GameOverScreen").activeSelf);
        Assert.Equal(100, Play.Get<Player>("Player").health);
        Assert.Equal(3, Enemies().Length);
    }
}
