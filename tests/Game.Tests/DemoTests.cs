/*
 * Checks the scripts of the "Demo" scene: a fly steered by the mouse, a turning and moving effect
 * whose particle systems start a frame late, an orbiting camera, effects that remove themselves,
 * and an inspector help component. Each test loads the scene again, advances it with Play.Wait and
 * compares transforms within small tolerances.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DemoTests
{
    [Fact]
    public void FlyTurnsWithTheMouseAndFliesAlongItsFacing()
    {
        Play.Load("Demo");
        Transform fly = Play.Find("Fly").transform;
        // Holding Mouse X at 2 and Mouse Y at 1 for 0.1 s turns the fly to pitch 335 (that is,
        // -25) and yaw 50.
        Input.SetAxis("Mouse X", 2);
        Input.SetAxis("Mouse Y", 1);
        Play.Wait(0.1f);
        Assert.Equal(335, fly.eulerAngles.x, 2);
        Assert.Equal(50, fly.eulerAngles.y, 2);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
        Vector3 start = fly.position;
        // Forward input for one second moves the fly 10 units along its facing, which leaves a
        // zero remainder.
        Play.Walk(0, 1, 1);
        Vector3 flown = fly.position - start - fly.forward * 10;
        Assert.Equal(0, flown.magnitude, 3);
    }

    [Fact]
    public void EffectTurnsMovesAlongItsAxisAndRestartsItsChildSystemsAFrameLater()
    {
        Play.Load("Demo");
        ParticleSystem[] systems = Play.Find("Effect").GetComponentsInChildren<ParticleSystem>();
        // Emission is off right after the load and is on and playing after 0.02 s.
        Assert.All(systems, ps => Assert.False(ps.enableEmission));
        Play.Wait(0.02f);
        Assert.All(systems, ps => Assert.True(ps.enableEmission && ps.isPlaying));

        Transform effect = Play.Find("Effect").transform;
        Quaternion rotation = effect.rotation;
        Vector3 position = effect.position;
        Play.Wait(0.02f);
        // One more 0.02 s step is expected to turn the effect 40°/s about y (0.8°) and move it 2
        // units/s along its new forward (0.04 units).
        Vector3 turned = rotation * Quaternion.Euler(0, 40 * 0.02f, 0) * Vector3.forward;
        Assert.Equal(0, (effect.forward - turned).magnitude, 4);
        Assert.Equal(0, (effect.position - position - effect.forward * 2 * 0.02f).magnitude, 4);

        // A new object gets a y angle within the component's min and max as soon as
        // CFX_Demo_RandomDir is added.
        GameObject random = new GameObject("Random");
        CFX_Demo_RandomDir dir = random.AddComponent<CFX_Demo_RandomDir>();
        Assert.InRange(random.transform.eulerAngles.y, dir.min.y, dir.max.y);
    }

    [Fact]
    public void CameraOrbitsTheCenterWhileRotatingHolds()
    {
        Play.Load("Demo");
        Transform camera = Play.Find("Main Camera").transform;
        Vector3 start = camera.position;
        Play.Wait(1);
        // After one second the camera has swung 30° about the vertical axis and kept its distance
        // from the origin.
        Assert.Equal(30, Vector3.Angle(new Vector3(start.x, 0, start.z), new Vector3(camera.position.x, 0, camera.position.z)), 2);
        Assert.Equal(start.magnitude, camera.position.magnitude, 3);
        // rotating is static, so it is restored before the assertion and does not reach later
        // tests.
        CFX_Demo_RotateCamera.rotating = false;
        Vector3 stopped = camera.position;
        Play.Wait(1);
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(stopped, camera.position);
    }

    [Fact]
    public void EffectsDestroyOrDeactivateThemselvesOnceDeadAndTheGroupOnceChildless()
    {
        Play.Load("Demo");
        GameObject effect = Play.Find("Effect");
        GameObject group = Play.Find("Group");
        // By 2 s the Group is destroyed and the Effect remains; by 3.6 s the Effect is destroyed
        // too.
        Play.Wait(2);
        Assert.True(group == null);
        Assert.True(effect != null);
        Play.Wait(1.6f);
        Assert.True(effect == null);

        Play.Load("Demo");
        effect = Play.Find("Effect");
        // With OnlyDeactivate set, the effect still exists at 3.6 s but is inactive.
        effect.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        Play.Wait(3.6f);
        Assert.True(effect != null);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void InspectorHelpsUnlockMenuItemClearsLocked()
    {
        Play.Load("Demo");
        CFX_InspectorHelp help = Play.Get<CFX_InspectorHelp>("Center");
        Assert.True(help.Locked);
        // Uses reflection to find the one non-public instance method marked with the ContextMenu
        // item "Unlock editing", then calls it. Single throws unless there is exactly one such
        // method.
        MethodInfo unlock = typeof(CFX_InspectorHelp).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttributes<ContextMenu>().Any(c => c.menuItem == "Unlock editing"));
        unlock.Invoke(help, null);
        Assert.False(help.Locked);
    }
}
