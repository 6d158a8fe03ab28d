/*
 * Covers picking up, charging and throwing Stone1 with the E key or with touch buttons.
 * PickUpStone walks the player beside the stone, picks it up and checks that the stone is carried.
 * Reach measures the throw target's distance on the ground plane from the point (2.89, -1.16), and
 * AssertLanded checks the stone after it comes down.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoneTests
{
    // Stone1, picked up from beside it and at the Mesh.
    static GameObject PickUpStone(Player player, System.Action pickUp)
    {
        // Walking along +x for 0.6 s puts the player beside Stone1. The pickup sets the carrying
        // state at once, and 0.66 s later the stone is a child of the player's mesh with its
        // NavMeshObstacle disabled.
        Play.Walk(1, 0, 0.6f);
        pickUp();
        Assert.Equal(Player.EPlayerState.PLAYER_STATE_CARRYING, player.ePlayerState);
        Play.Wait(0.66f);
        GameObject stone = Play.Find("Stone1");
        Assert.Equal(player.playerMesh.transform, stone.transform.parent);
        Assert.False(stone.GetComponentsInChildren<NavMeshObstacle>().Single().enabled);
        return stone;
    }

    static float Reach(GameObject stone)
    {
        Vector3 target = stone.GetComponent<ThrowSimulation>().Target;
        // Only x and z are measured; height is ignored.
        return new Vector2(target.x - 2.89f, target.z + 1.16f).magnitude;
    }

    // After landing: on the target, an obstacle again, the marker hidden.
    static void AssertLanded(GameObject stone)
    {
        Vector3 target = stone.GetComponent<ThrowSimulation>().Target;
        // The stone must lie within 0.3 units of the target on the ground plane.
        Assert.InRange(new Vector2(stone.transform.position.x - target.x, stone.transform.position.z - target.z).magnitude, 0, 0.3f);
        Assert.True(stone.GetComponentsInChildren<NavMeshObstacle>().Single().enabled);
        Assert.False(Play.Find("ThrowMarker").activeSelf);
    }

    [Fact]
    public void EPicksUpTheStoneHoldingChargesWithTheMarkerAndReleasingThrowsIt()
    {
        Play.Load("MainScene 1");
        Player player = Play.Get<Player>("Player");
        // Pressing E away from the stone does nothing, and the state stays normal.
        Play.Tap(KeyCode.E);
        Assert.Equal(Player.EPlayerState.PLAYER_STATE_NORMAL, player.ePlayerState);
        GameObject stone = PickUpStone(player, () => Play.Tap(KeyCode.E));

        // Holding E for 0.5 s shows the marker at x 9.01 (2.89 + 5.92 + 0.2). Releasing E throws
        // the stone, clears its parent and sets a target 6 units out.
        Input.SetKey(KeyCode.E, true);
        Play.Wait(0.5f);
        Transform marker = Play.Find("ThrowMarker").transform;
        Assert.True(marker.gameObject.activeSelf);
        Assert.Equal(2.89f + 5.92f + 0.2f, marker.position.x, 2);
        Input.SetKey(KeyCode.E, false);
        Play.Wait(0.02f);
        Assert.Equal(Player.EPlayerState.PLAYER_STATE_NORMAL, player.ePlayerState);
        Assert.Null(stone.transform.parent);
        Assert.Equal(6, Reach(stone), 2);
        Play.Wait(2);
        AssertLanded(stone);

        // Thrown before the pickup ends: it stays thrown.
        Play.Load("MainScene 1");
        Play.Walk(1, 0, 0.6f);
        Play.Tap(KeyCode.E);
        // A second E straight after the first throws before the pickup ends. 0.7 s later the stone
        // still has no parent and isStonePicked is false.
        Play.Tap(KeyCode.E);
        Play.Wait(0.7f);
        Assert.Null(Play.Find("Stone1").transform.parent);
        Assert.False(Play.Get<Player>("Player").playerAnimation.GetBool("isStonePicked"));
    }

    [Fact]
    public void TouchButtonsPickUpPutDownAndThrowTheStone()
    {
        Play.Load("MainScene 1");
        Player player = Play.Get<Player>("Player");
        player.UseKeyBoard = false;
        // With UseKeyBoard off, the point (1732, 332) picks the stone up and (1732, 116) throws it
        // without charge, reaching 4 units.
        GameObject stone = PickUpStone(player, () => Play.Touch(1732, 332));
        Play.Touch(1732, 116);
        Assert.Equal(Player.EPlayerState.PLAYER_STATE_NORMAL, player.ePlayerState);
        Assert.Equal(4, Reach(stone), 2);
        Play.Wait(2);
        AssertLanded(stone);

        Play.Walk(1, -0.3f, 0.8f);
        // After walking back to the stone and picking it up again, the player holds the point
        // (1540, 224) for a second, which shows the marker, and releasing it throws the stone.
        Play.Touch(1732, 332);
        Play.Wait(0.7f);
        Input.mousePosition = new Vector3(1540, 224, 0);
        Input.SetKey(KeyCode.Mouse0, true);
        Play.Wait(1);
        Assert.True(Play.Find("ThrowMarker").activeSelf);
        Input.SetKey(KeyCode.Mouse0, false);
        Play.Wait(0.02f);
        Assert.Equal(Player.EPlayerState.PLAYER_STATE_NORMAL, player.ePlayerState);
        Play.Wait(2);
        AssertLanded(stone);
    }

    [Fact]
    public void ChargeStopsAtTenAndTheStoneHurtsEachEnemyItTouchesInFlightOnce()
    {
        Play.Load("MainScene 1");
        Player player = Play.Get<Player>("Player");
        GameObject stone = PickUpStone(player, () => Play.Tap(KeyCode.E));
        Enemy warrior = Play.Get<Enemy>("Warrior");
        warrior.transform.position = new Vector3(12, 1.5f, -1.16f);
        warrior.HealthCurrent = 100;
        // Three seconds of charging still gives a reach of exactly 10. The warrior, placed on the
        // path at (12, -1.16), loses 20 health only once, going from 100 to 80.
        Input.SetKey(KeyCode.E, true);
        Play.Wait(3);
        Input.SetKey(KeyCode.E, false);
        Play.Wait(0.02f);
        Assert.Equal(10, Reach(stone), 2);
        Play.Wait(2.5f);
        AssertLanded(stone);
        Assert.Equal(80, warrior.HealthCurrent);
    }

    [Fact]
    public void MarkerIsDrawnAtTheClampedPointOfAnOffScreenEnemyAndNoEnemyLogsTheError()
    {
        Play.Load("MainScene 1");
        Play.Wait(0.02f);
        // With the warrior in view no marker is drawn. Moved far left, far right or behind, the
        // warrior gets a marker clamped to the screen: at x 0, at x 1820, or at (960, 980).
        Assert.DoesNotContain(GUI.drawn, d => d.StartsWith("DrawTexture marker"));
        Play.Find("Warrior").transform.position = new Vector3(-60, 1.5f, 14);
        Play.Wait(0.02f);
        Assert.Contains(GUI.drawn, d => d.StartsWith("DrawTexture marker 1x1 (0, "));
        Play.Find("Warrior").transform.position = new Vector3(60, 1.5f, 14);
        Play.Wait(0.02f);
        Assert.Contains(GUI.drawn, d => d.StartsWith("DrawTexture marker 1x1 (1820, "));
        Play.Find("Warrior").transform.position = new Vector3(0, 1.5f, -30);
        Play.Wait(0.02f);
        Assert.Contains("DrawTexture marker 1x1 (960, 980, 100, 100)", GUI.drawn);

        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            enemy.GetComponent<Enemy>().HealthCurrent = 0;
        // Once every enemy is dead, 0.1 s of frames writes exactly five lines equal to the given
        // string to standard output.
        Play.Wait(5);
        string output = Play.Output(() => Play.Wait(0.1f));
        Assert.Equal(5, output.Split('\n').Count(line => line == "nullllllllllllllllllllllllllll"));
    }
}
