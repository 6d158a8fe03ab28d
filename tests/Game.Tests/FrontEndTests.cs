/*
 * Covers the menu scene's buttons, keyboard and touch movement, the health bar and in-game menus,
 * and the frame counter. Play.Click invokes the first active Button with the given name, so each
 * test asserts the effect of a click, such as a scene load or a quit, right after it.
 */
using UnityEngine;
using Xunit;

public class FrontEndTests
{
    [Fact]
    public void MenuStartLoadsTheLevelAndExitQuits()
    {
        Play.Load("Menu");
        Play.Click("Start");
        // Start loads MainScene 1, which contains an object tagged Player, and Exit sets the
        // engine's quit flag.
        Assert.Equal("MainScene 1", Application.loadedLevelName);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));

        Play.Load("Menu");
        Play.Click("Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void KeyboardMovesThePlayerRelativeToTheCameraAndTurnsTheMesh()
    {
        Play.Load("MainScene 1");
        // With the camera yawed 90°, one second of forward input moves the player movementSpeed
        // units along +x rather than +z. Height stays at 1.5, and the mesh turns to 90°.
        Camera.main.transform.rotation = Quaternion.Euler(55, 90, 0);
        Play.Walk(0, 1, 1);
        Player player = Play.Get<Player>("Player");
        Assert.Equal(player.movementSpeed, player.transform.position.x, 3);
        Assert.Equal(1.5f, player.transform.position.y);
        Assert.Equal(0, player.transform.position.z, 3);
        Assert.Equal(90, Play.Find("Mesh").transform.eulerAngles.y, 0);
    }

    [Fact]
    public void JoystickDragMovesThePlayerInTouchMode()
    {
        Play.Load("MainScene 1");
        Play.Get<Player>("Player").UseKeyBoard = false;
        // Screen y counts from the bottom, so the drag from (300, 300) to (300, 150) points down
        // the screen. Held for a second, it moves the player to z -5 and turns the mesh to 180°.
        Input.mousePosition = new Vector3(300, 300, 0);
        Input.SetKey(KeyCode.Mouse0, true);
        Play.Wait(0.02f);
        Input.mousePosition = new Vector3(300, 150, 0);
        Play.Wait(1);
        Input.SetKey(KeyCode.Mouse0, false);
        Play.Wait(0.04f);
        Vector3 position = Play.Find("Player").transform.position;
        Assert.Equal(-5, position.z, 0);
        Assert.Equal(1.5f, position.y);
        Assert.Equal(180, Play.Find("Mesh").transform.eulerAngles.y, 0);
    }

    [Fact]
    public void HealthFillFollowsHealthAndTheMenuButtonsWork()
    {
        Play.Load("MainScene 1");
        Player player = Play.Get<Player>("Player");
        // Health 40 gives the fill an x scale of 0.4.
        player.health = 40;
        Play.Wait(0.02f);
        Assert.Equal(0.4f, Play.Find("HealthFill").transform.localScale.x, 3);

        Play.Click("Menu");
        Assert.True(Play.Find("MenuScreen").activeSelf);
        Play.Click("Controls");
        Assert.True(Play.Find("ControlsScreen").activeSelf);
        Play.Click("Back");
        Assert.False(Play.Find("ControlsScreen").activeSelf);
        Play.Click("Resume");
        Assert.False(Play.Find("MenuScreen").activeSelf);
        Play.Click("Menu");
        // NewGame loads the scene again: the old player is destroyed and the new one has 100
        // health.
        Play.Click("NewGame");
        Assert.True(player == null);
        Assert.Equal(100, Play.Get<Player>("Player").health);
        Play.Click("Menu");
        Play.Click("Exit");
        Assert.True(Engine.quit);

        Play.Load("MainScene 1");
        // Health 0 scales the fill to zero on every axis.
        Play.Get<Player>("Player").health = 0;
        Play.Wait(0.02f);
        Assert.Equal(Vector3.zero, Play.Find("HealthFill").transform.localScale);
    }

    [Fact]
    public void FpsCounterCountsFiftyFramesASecondAndSurvivesALoad()
    {
        Play.Load("MainScene 1");
        Play.Wait(1.1f);
        FPSDisplayScript fps = Play.Get<FPSDisplayScript>("FPS");
        // After 1.1 s the counter reports 49 to 52 frames a second. After a level load the same
        // object still exists and draws its value as a label at (450, 5, 30, 30).
        Assert.InRange(fps.lastFPS, 49, 52);
        Application.LoadLevel("Menu");
        Play.Wait(0.02f);
        Assert.True(fps != null);
        Assert.Contains("Label \"" + fps.lastFPS + "\" (450, 5, 30, 30)", GUI.drawn);
    }
}
